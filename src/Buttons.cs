/*
 * Move button. A press sends its ID to Player1.Click, and Tap records which side chose it. Update
 * shows that choice as a tint that fades back to white over 2 seconds. Sync restarts the "button"
 * animation in phase with the shared game clock.
 */
using UnityEngine;

public class Buttons : MonoBehaviour {
	public Player Player1,
				  Player2;
	public GameObject Pointer;
	public int ID, Selected;
	public bool Snc;
	private float StartTime;
	
	// Use this for initialization
	public void Start () {
		Selected = -1;
	}
	
	// Update is called once per frame
	public void Update () {
		Vector4 cTap = new Vector4(1, 1, 1, .88f);
		if (Selected == -1) {
			gameObject.GetComponent<UnityEngine.UI.Image>().color = cTap;
		} else {
			switch(Selected) {
				case 0:
					cTap = new Vector4(.4f, 1, .4f, .88f);
					break;
				case 1:
					cTap = new Vector4(1, .4f, .4f, .88f);
					break;
				case 2:
					// When both sides picked this button, the tint flips between green and red
					// every half second of game time.
					if (_GameManager.CurTime % 1 < .5) {
						cTap = new Vector4(.4f, 1, .4f, .88f);
					} else {
						cTap = new Vector4(1, .4f, .4f, .88f);
					}
					break;
			}
			float Lim = 2;
			gameObject.GetComponent<UnityEngine.UI.Image>().color =
				Animo.EasyAnim(cTap, new Vector4(1, 1, 1, .88f), Mathf.Clamp01((Time.time - StartTime)/Lim));
		}
	}

	void OnMouseDown () {
		bool r = Player1.Click(ID);
		if (Training.TipsOn && r) {
			if (Training.CurTip == 6) {
				Player2.Click(ID);
			}
			if (Training.CurTip == 7) {
				// In tip 7 the second player is made to pick differently: ID -1 maps to 1 and
				// every other ID maps to -1.
				Player2.Click(ID == -1? 1: -1);
			}
		}
	}

	public void Sync (bool f) {
		GetComponent<Animation>().Stop("button");
		if (f) {
			GetComponent<Animation>()["button"].time = _GameManager.CurTime % 2;
			GetComponent<Animation>().Play("button");
		}
	}
	public void Untap () {
		Selected = -1;
	}
	
	public void Tap (int w) {
		if (Selected == -1) {
			Selected = w;
		} else {
			// Taps combine: 0 then 0 stays 0, and 0 then 1 becomes 2 (both). If the earlier value
			// was 1 or 2, the new tap simply replaces it.
			Selected = Selected == 0? (w == 0? 0: 2): w;
		}
		// Restarting the clock makes the fade in Update begin again from full tint.
		StartTime = Time.time;
	}
	public void SetPointer (bool f) {
		Pointer.SetActive(f);
	}
}
