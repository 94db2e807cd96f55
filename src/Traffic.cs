using UnityEngine;
using UnityEngine.UI;

public class Traffic : MonoBehaviour {
	// One object per slot: 0 the next stone, 1 the stone at the crossing, then the banks.
	public GameObject[] Slots;
	// Element in each slot (0 fire, 1 air, 2 water, 3 earth), -1 for an empty slot.
	int[,] Stones = { {-1}, {-1}, {-1}, {-1}, {-1}, {-1}, {-1}, {-1}, {-1}, {-1}, {-1} };
	// Slots of each bank by direction + 1, nearest the crossing first: left (the user's), centre,
	// right (the companion's).
	static int[][] Banks = { new int[] {7, 6, 5}, new int[] {2, 3, 4}, new int[] {8, 9, 10} };
	static Vector4[] Colors = { new Vector4(1f, .35f, .2f, 1f), new Vector4(.85f, .95f, 1f, 1f),
	                            new Vector4(.2f, .5f, 1f, 1f), new Vector4(.6f, .4f, .2f, 1f) };

	public int[,] GetStones () {
		return Stones;
	}

	public void AddStone () {
		Stones[0, 0] = Random.Range(0, 4);
		Show();
	}

	// 10 brings the next stone to the crossing; -1, 0 and 1 send the crossing's stone into that
	// bank, pushing its stones one slot further and dropping the farthest.
	public void Move (int dir) {
		if (dir == 10) {
			Stones[1, 0] = Stones[0, 0];
			Stones[0, 0] = -1;
		} else if (Stones[1, 0] != -1) {
			int[] bank = Banks[dir + 1];
			Stones[bank[2], 0] = Stones[bank[1], 0];
			Stones[bank[1], 0] = Stones[bank[0], 0];
			Stones[bank[0], 0] = Stones[1, 0];
			Stones[1, 0] = -1;
		}
		Show();
	}

	// The direction of the bank holding three alike, which is emptied; 10 when there is none.
	public int check3InRow () {
		for (int dir = -1; dir <= 1; dir++) {
			int[] bank = Banks[dir + 1];
			int e = Stones[bank[0], 0];
			if (e != -1 && Stones[bank[1], 0] == e && Stones[bank[2], 0] == e) {
				foreach (int s in bank) {
					Stones[s, 0] = -1;
				}
				Show();
				return dir;
			}
		}
		return 10;
	}

	public void SyncStones (bool f) {
		foreach (GameObject slot in Slots) {
			slot.GetComponent<Animation>().Stop("stone");
			if (f) {
				slot.GetComponent<Animation>()["stone"].time = _GameManager.CurTime % 2;
				slot.GetComponent<Animation>().Play("stone");
			}
		}
	}

	void Show () {
		for (int i = 0; i < Slots.Length; i++) {
			Slots[i].SetActive(Stones[i, 0] != -1);
			if (Stones[i, 0] != -1) {
				Slots[i].GetComponent<Image>().color = Colors[Stones[i, 0]];
			}
		}
	}
}
