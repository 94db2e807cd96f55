using UnityEngine;
using UnityEngine.UI;

public class Report : MonoBehaviour {
	public GameObject ExpV, DmdV, Form;
	public InputField Field;
	public AudioClip Click;

	// The pet's steps are its experience and its jewels are kept, unless the sun set first
	// (result 2); both are credited to the hero and the mission is recorded.
	public void ShowScore (int score0, int score1, int path0, int path1, int result) {
		int exp = result == 2? 0: path0;
		int jewels = result == 2? 0: score0;
		gameObject.SetActive(true);
		Form.SetActive(false);
		ExpV.GetComponent<Text>().text = "+" + exp;
		DmdV.GetComponent<Text>().text = "+" + jewels;

		MemoryCard.SetExp(exp, true);
		MemoryCard.SetMoney(jewels, true);
		MemoryCard.Levels[_GameManager.Level].CheckComplete(result, exp, jewels);
		MemoryCard.SaveData();

		StartCoroutine(MemoryCard.Post(new string[,]{
			{"action", "finish"},
			{"mission", _GameManager.Level + ""},
			{"result", result + ""},
			{"exp", exp + ""},
			{"score", jewels + ""}
		}));
	}

	public void Feed () {
		AudioSource.PlayClipAtPoint(Click, new Vector3(0f, 0f, 0f), MemoryCard.Volume);
		Form.SetActive(true);
	}

	// An empty form sends nothing and stays open.
	public void Send () {
		AudioSource.PlayClipAtPoint(Click, new Vector3(0f, 0f, 0f), MemoryCard.Volume);
		if (Field.text != string.Empty) {
			StartCoroutine(MemoryCard.Post(new string[,]{
				{"action", "feedback"},
				{"text", Field.text}
			}));
			Form.SetActive(false);
		}
	}

	public void Skip () {
		AudioSource.PlayClipAtPoint(Click, new Vector3(0f, 0f, 0f), MemoryCard.Volume);
		Form.SetActive(false);
	}
}
