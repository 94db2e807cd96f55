using UnityEngine;
using UnityEngine.UI;

public class Result : MonoBehaviour {
	public GameObject[] ButtonsG;
	public GameObject Word;

	// Index into Local.GameText for each step of Result_Update: 0, 2, 4 VICTORY, 1 DEFEAT, 3 DRAW,
	// 5 TO LATE, 6 no word.
	static int[] Words = {1, 3, 1, 0, 1, 2, -1};

	public void SetPointers (int sign1, int sign2, int step) {
		foreach (GameObject button in ButtonsG) {
			Buttons b = button.GetComponent<Buttons>();
			b.SetPointer(b.ID == sign1 || b.ID == sign2);
		}
		Word.GetComponent<Text>().text = Words[step] < 0? string.Empty: Local.GameText[Local.Lang, Words[step]];
	}

	public void UnsetPointers () {
		foreach (GameObject button in ButtonsG) {
			button.GetComponent<Buttons>().SetPointer(false);
		}
		Word.GetComponent<Text>().text = string.Empty;
	}
}
