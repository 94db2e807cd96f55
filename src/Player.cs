using UnityEngine;

public class Player : MonoBehaviour {
	public GameObject[] Heroes, ButtonsG;
	public int ID, Energy, Sign, Mult, Score;
	public bool Down;
	bool ai;
	Hero hero;

	public void Init (int id, bool ai, int type) {
		ID = id;
		this.ai = ai;
		hero = Instantiate(Heroes[type], transform, false).GetComponent<Hero>();
		Energy = 10;
		Sign = 0;
		Down = false;
		// The multiplier counts thirds: 5 shows x1, each combination adds 3.
		Mult = 5;
		Score = 0;
	}

	// Picks a direction for this beat: 0 picks nothing. A pick is taken only while the game runs,
	// in rounds 1 and 2 of the beat, once a beat and with energy; the user's refusals are shown as
	// misses.
	public bool Click (int id) {
		if (id == 0 || !_GameManager.GameOn) {
			return false;
		}
		int miss = 0;
		switch (_GameManager.RoundCounter % 4) {
			case 0:
				miss = 1;
				break;
			case 3:
				miss = 2;
				break;
			default:
				if (!Down) {
					return false;
				}
				if (Energy <= 0) {
					miss = 3;
				}
				break;
		}
		if (miss > 0) {
			if (!ai) {
				_GameManager.Miss = miss;
			}
			return false;
		}
		Down = false;
		Sign = id;
		Energy--;
		foreach (GameObject button in ButtonsG) {
			Buttons b = button.GetComponent<Buttons>();
			if (b.ID == id) {
				b.Tap(ID);
			}
		}
		return true;
	}

	public int MultVal () {
		return Mult / 3;
	}

	public string DrawMult () {
		return "x" + MultVal();
	}

	public void ShowEmo (int type, bool f = false) {
		hero.ShowEmo(type, f);
	}

	public void Walk (bool w) {
		hero.Walk(w);
	}

	public void Talk (bool w) {
		hero.Talk(w);
	}

	public void SetPause (bool on) {
		Walk(on);
		Talk(on);
	}
}
