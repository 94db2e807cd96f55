using UnityEngine;
using UnityEngine.UI;

public class Training : MonoBehaviour {
	public static bool TipsOn, BigTip, MetresOn, AI, ScoreOn, MultOn;
	public static int CurTip;
	public GameObject TipText;
	public AudioClip Click;

	// Without tips every rule is on from the start; with them each comes on with its tip.
	public void Init (int level) {
		CurTip = 0;
		BigTip = false;
		MetresOn = AI = ScoreOn = MultOn = !TipsOn;
		gameObject.SetActive(false);
	}

	public void OnStart () {
		if (TipsOn) {
			ShowTip();
		}
	}

	// The next tip every 16 rounds while tips remain.
	public void NewStep (int round) {
		if (round > 0 && round % 16 == 0 && CurTip < Local.FullTipText.GetLength(1) - 1) {
			CurTip++;
			ShowTip();
		}
	}

	// A tip pauses the game until its "Got it!" button is pressed.
	void ShowTip () {
		MetresOn |= CurTip >= 4;
		ScoreOn |= CurTip >= 8;
		AI |= CurTip >= 8;
		MultOn |= CurTip >= 9;
		BigTip = true;
		TipText.GetComponent<Text>().text = Local.FullTipText[Local.Lang, CurTip];
		gameObject.SetActive(true);
		_GameManager.Pause = true;
	}

	public void GotIt () {
		AudioSource.PlayClipAtPoint(Click, new Vector3(0f, 0f, 0f), MemoryCard.Volume);
		gameObject.SetActive(false);
		BigTip = false;
		// Flipping the pending request cancels a pause that has not happened yet.
		_GameManager.Pause = !_GameManager.Pause;
	}
}
