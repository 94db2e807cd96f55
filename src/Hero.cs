/*
 * Shows a character's emotions and animations. Each emotion type t owns sprites t*3 to t*3+2 and
 * one particle fluid; type 4 has none. ShowEmo records the new emotion and start time, and Smooth,
 * run every frame from Update, cross-fades the new sprite group in and the old one out. In scene
 * 1, presses on the character while it shows type 4 are sorted by drag distance and hold time into
 * gesture counters. A counter reaching 3 fires that emotion and sets energy. After 4 idle seconds,
 * every counter decays and the face returns to type 4. Walk and Talk start the Torso and Head
 * clips in phase with the shared game clock.
 */
using UnityEngine;
using System.Collections.Generic;
// status - 4 - silence
// status - 0 - win		(1, 0)  1 - lose
// status - 2 - draw		(0, 0)  3 - again
// emotion 4 - silence

public class Hero: MonoBehaviour {
    public GameObject[] Sprites,
                        Fluids;
	public GameObject Torso, Head;

    /// <summary>
    /// One counter per gesture kind, each capped at 3 by the checks in OnMouseUp.
    /// </summary>
    private int[] emCount = new int[4];
    
    private Vector3 clickPos;
    private double clickStart;

    /// <summary>
    /// oldEmo trails curEmo until Smooth finishes a fade, and a difference between the two means a
    /// fade is running.
    /// </summary>
    public int curEmo = 4,
        oldEmo = 4;
    private float startTime;
	// Use this for initialization
	public void Start () {
        foreach (GameObject fluid in Fluids) {
            fluid.SetActive(true);
            fluid.GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }
    }

    
    private void OnMouseDown() {
        if (MemoryCard.Scene == 1 && curEmo == 4 && !MemoryCard.selectMode) {
            clickPos = Input.mousePosition;
            clickStart = Time.time;
        }
    }

    private void OnMouseUp() {
        if (MemoryCard.Scene == 1 && curEmo == 4 && !MemoryCard.selectMode) {
            Vector3 clickPosEnd = Input.mousePosition;
            // Straight-line distance in screen pixels between press and release.
            double hold = System.Math.Pow(
                System.Math.Pow(clickPos.x - clickPosEnd.x, 2) +
                System.Math.Pow(clickPos.y - clickPosEnd.y, 2)
            , 0.5);

            double timeHold = Time.time - clickStart;

            // Long drag counts as 0, short tap as 1, quick drag as 2, long press as 3. A distance
            // of exactly 200 px or a hold of exactly 0.5 s matches no branch.
            if (hold > 200 && timeHold > 0.5 && emCount[0] < 3) {
                emCount[0] += 1;
            }
            if (hold < 200 && timeHold > 0.5 && emCount[3] < 3) {
                emCount[3] += 1;
            }
            if (hold > 200 && timeHold < 0.5 && emCount[2] < 3) {
                emCount[2] += 1;
            }
            if (hold < 200 && timeHold < 0.5 && emCount[1] < 3) {
                emCount[1] += 1;
            }
            // Energy value passed to SetEnergyGSH for each fired emotion, indexed by gesture kind.
            float[] dG = {0.5f, 0.1f, 0f, 0.25f};

            // Each release restarts the idle timer that Update checks.
            clickStart = Time.time;
            for (int i = 0; i < 4; ++i) {
                if (emCount[i] > 2) {
                    StartCoroutine(MemoryCard.Post(new string[,]{
                        {"action", "caress"},
                        {"emo", i + ""}
                    }));
                    ShowEmo(i, true);
                    // Dropping from 3 to 1 means two more matching gestures fire the same emotion
                    // again.
                    emCount[i] -= 2;
                    MemoryCard.SetEnergyGSH(dG[i]);
                }
            }
        }
    }

    void Update() {
        if (MemoryCard.Scene == 1) {
            double timeHold = Time.time - clickStart;
            // After more than 4 s without a release, each counter loses one, energy is set to 0.25
            // and the face goes back to type 4. The timer is then reset, so this repeats every 4
            // s.
            if (timeHold > 4.0) {
                for (int i = 0; i < 4; ++i) {
                    if (emCount[i] > 0) {
                        emCount[i] -= 1;
                    }
                }
                MemoryCard.SetEnergyGSH(0.25f);
                ShowEmo(4);
                clickStart = Time.time;
            }
        }
        Smooth();
    }

    public void ShowEmo (int type, bool f = false) {
        // Particles start only when asked, and only for types 0-3.
        if (type >= 0 && type < 4 && f) {
            Fluids[type].GetComponent<ParticleSystem>().Play();
        }
        if (curEmo != type) {
            HashSet<int> Now = new HashSet<int>(new int[]{type * 3, type * 3 + 1, type * 3 + 2}); 
            // The fluid being stopped belongs to oldEmo, the group still visible or fading.
            if (oldEmo >= 0 && oldEmo < 4) {
                Fluids[oldEmo].GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
            }
            for (int i = 0; i < Sprites.Length; ++i) {
                if (Now.Contains(i)) {
                    // The new group is enabled fully transparent so that Smooth can fade it in
                    // from zero.
                    Sprites[i].GetComponent<SpriteRenderer>().color = new Vector4(1, 1, 1, 0);
                    Sprites[i].SetActive(true);
                }
            }

            startTime = Time.time;
			curEmo = type;
        }
    }

    public void Smooth () {
        if (curEmo != oldEmo) {
            HashSet<int> Old = new HashSet<int>(new int[] {oldEmo * 3, oldEmo * 3 + 1, oldEmo * 3 + 2});
            float tL = 0.25f,
                t = (Time.time - startTime)/tL;
            if (t < 1) {
                HashSet<int> Now = new HashSet<int>(new int[] {curEmo * 3, curEmo * 3 + 1, curEmo * 3 + 2});
                for (int i = 0; i < Sprites.Length; ++i) {
                    if (Now.Contains(i)) {
                        Sprites[i].GetComponent<SpriteRenderer>().color = Animo.EasyAnim(
                            new Vector4(1, 1, 1, 0), new Vector4(1, 1, 1, 1), t);
                    }
                    if (Old.Contains(i)) {
                        Sprites[i].GetComponent<SpriteRenderer>().color = Animo.EasyAnim(
                            new Vector4(1, 1, 1, 1), new Vector4(1, 1, 1, 0), t);
                    }
                }
            } else {
                // Once the fade ends, the old group is disabled and oldEmo catches up, which stops
                // further fading work.
                for (int i = 0; i < Sprites.Length; ++i) {
                    if (Old.Contains(i)) {
                        Sprites[i].SetActive(false);
                    }
                }
                oldEmo = curEmo;
            }
        }
    }

	public void Walk (bool w) {
		if (w) {
			// Starting the clip at CurTime mod 1 keeps both characters' torsos in the same phase.
			Torso.GetComponent<Animation>()["Torso"].time = _GameManager.CurTime % 1;
			Torso.GetComponent<Animation>().Play("Torso");
		} else {
			Torso.GetComponent<Animation>().Stop("Torso");
			Torso.GetComponent<Animation>()["Torso"].time = _GameManager.CurTime % 1;
		}
	}

	public void Talk (bool w, float time = 0) {
		if (w) {
			// The head phase runs on a 2-second cycle, shifted by the optional time offset.
			Head.GetComponent<Animation>()["Head"].time = (_GameManager.CurTime + time) % 2;
			Head.GetComponent<Animation>().Play("Head");
		} else {
			Head.GetComponent<Animation>()["Head"].time = (_GameManager.CurTime + time) % 2;
			Head.GetComponent<Animation>().Stop("Head");
		}
	}
}
