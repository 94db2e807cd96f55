/*
 * Shared progress bar for a match. Init builds Range steps, and the static Players array counts
 * steps claimed per side. SetProgress fills steps green from the left for side 0 and red from the
 * right for side 1. It returns false at the moment the whole bar is filled.
 */
using UnityEngine;

public class Path : MonoBehaviour {
	public GameObject Begin, End, Step;
	public GameObject[] Steps;
	public static int Range;
	public static int Progress;
	static Vector4 	Red = new Vector4(1f, .4f, .4f, 1f),
	Green = new Vector4(.26f, .84f, .1f, 1f);
	public static int[] Players;

	public void Init (int level) {
		// Range comes from the current level's data; the level argument is not read.
		Range = MemoryCard.Levels[_GameManager.Level].Range;
		Progress = 0;

		Steps = new GameObject[Range];
		Players = new int[2];
		for (int i = 0; i < Range; i++) {
			if (i == 0) {
				Steps[i] = Step;
			} else {
				Steps[i] = Instantiate(Step);
			}

			// Steps share 1100 units centred on zero. For Range 10, step 0 sits at (0-4.5)*110 =
			// -495 and step 9 at 495.
			Steps[i].transform.localScale = new Vector3(40f / Range, 1, 1);
			Steps[i].transform.localPosition = new Vector3((i - (Range-1)/2f) * 1100 / Range, 0, 0);
			Steps[i].transform.SetParent(transform, false);
		}
		Begin.transform.localPosition = new Vector3(-550, 0, 0);
		End.transform.localPosition = new Vector3(550, 0, 0);
		// Moving the end markers last makes them draw over the steps.
		Begin.transform.SetAsLastSibling();
		End.transform.SetAsLastSibling();
	}
	
	public bool SetProgress (int r, int o) {
		int p = Players[o];
		for (int i = p; i < p + r; i++) {
			// Side 1 counts from the right end: with Range 10, its first step is index 9.
			Steps[o == 0? i: Range - i - 1].GetComponent<UnityEngine.UI.Image>().color = (o == 0? Green: Red);
			Players[o]++;
			Progress++;
			// It stops as soon as the bar is full, so any remaining steps of r are not applied.
			if (Progress == Range) {
				return false;
			}
		}
		return true;
	}
}
