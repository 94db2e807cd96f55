/*
 * Picks the computer opponent's move each round. It weights three choices by comparing cells of
 * the stone grid from Traffic.GetStones, its own Energy and Mult, and how far each player has got
 * in Path.Players, then passes the weighted random pick to its Player's Click. Start must run
 * before Choice, because it caches the Player on the same object.
 */
using UnityEngine;

// 00 - Simple
// 0* 1* **

// 01 - Complicated
// 2* 3* 4*
// 5* 6* 7*
// 8 9 10

public class AI : MonoBehaviour {
	public Traffic TrafficG;
	public Player Op;
	public Path Pt;
	Player Me;
	public void Start() {
		Me = gameObject.GetComponent<Player>();
	}
	public void Choice() {
		int[,] Row = TrafficG.GetStones();
		int choiceNum = 0;
		int val0 = 1, val1 = 1, val2 = 1;

//choice from 1:[0, 1, 100]

		// if 0 != 1
		if (Row[1, 0] == Row[6, 0] && Row[1, 0] == Row[7, 0]) {	// [0*1%]
			val1 += 4;
		}
		if (Row[1, 0] == Row[8, 0] && Row[1, 0] == Row[9, 0]) {	// [**1&]
			val2 += 32;
		}
		if (Row[1, 0] == Row[2, 0] && Row[1, 0] == Row[3, 0]) {	// [1*0%]
			val0 += 8;
		}
		if (Row[1, 0] == Row[7, 0]) {	// [0?*?]
			val1 += 3;
		}
		if (Row[1, 0] == Row[8, 0]) {	// [***0]
			val2 += 24;
		}
		if (Row[1, 0] == Row[2, 0]) {	// [1?0?]
			val0 += 6;
		}
		if (Row[1, 0] != Row[2, 0] && Row[2, 0] != -1 && Row[2, 0] == Row[3, 0]) {	// [?10?]
			val1 += 5;
		    val2 += 5;
		}

		// Energy < 6
		if (Me.Mult > 5) {
			val1 += 4;
			val2 += 4;
		}
		if (Me.Energy < 6) {
			val0 += 2;
		}
		if (Me.Energy < 6 && Row[1, 0] != Row[8, 0]) {
			val0 += 6;
		}

		// self < enemy

		if (Path.Players[Me.ID] < Path.Players[Op.ID]) {	// [0?0?]i > q; [11?0]q > i
			if (Row[1, 0] != Row[6, 0] && Row[6, 0] == Row[7, 0] && Row[6, 0] != -1) 
				val1 += 5;
		}

		// Guide of enemy
		if (Row[1, 0] != Row[8, 0] && Row[8, 0] == Row[9, 0] && Row[9, 0] != -1) {	// [***1&]
			val1 += 15;
			val0 += 8;
		}


		// The roll lands in one of three bands. With val0=3, val2=1 and val1=5 the roll is 0..8:
		// 0-2 gives 0, 3 gives 1 and 4-8 gives -1. So the val1 weight backs -1, not 1.
		choiceNum = Random.Range(0, val1 + val2 + val0);
		if (choiceNum < val0) {
			choiceNum = 0;
		} else if (choiceNum < val0 + val2) {
			choiceNum = 1;
		} else {
			choiceNum = -1;
		}
		Me.Click(choiceNum);
	}
	public void RandomCard () {
		// Random.Range with ints excludes the upper bound, so the pick is evenly -1, 0 or 1.
		int r = Random.Range(0, 3) - 1;
		Me.Click(r);
	}
}
