/*
 * Runs one match and holds static state read by other classes (Pause, GameOn, CurTime, Level,
 * Guide, RoundCounter). Start resets that state, sets up path, players and training, and calls
 * StartGame a second later. Update advances CurTime only while GameOn, and each half second of it
 * fires UpdateRound, which cycles four phases. Phase 0 adds a stone, phase 1 refills energy, moves
 * traffic and banks path progress, phase 2 lets the AI choose, and phase 3 resolves both players'
 * signs. Result_Update stores the round's outcome in Guide, which the next GetPath uses to decide
 * who scores and gains multiplier. The match ends via LevelComplete, which calls Exit, which shows
 * the report 3 s later.
 */
using UnityEngine;
using UnityEngine.UI;

public class _GameManager : MonoBehaviour {
	/// <summary>
	/// GameResult stays -1 until Exit stores an end code.
	/// </summary>
	public static int RoundCounter, Guide, Level, GameResult;
	public Canvas UICanv;
	public GameObject AddScore, Result, PathG,
		GO_ScoreB,
		FPS, TrafficG;
	public GameObject[] GO_ScoreAllP, Arrows, ButtonsG;
	/// <summary>
	/// CurTime is the game clock in seconds; it stops while GameOn is false, which also halts
	/// rounds.
	/// </summary>
	public static float CurTime;
	public static bool Pause,
		GameOn;
	public static int Miss;

	public GameObject[] MultText;
	public GameObject WinnerText,
		GO_Miss,
		FeedBack;

	public AudioSource MusicS;
	public GameObject HitPitch;
	public AudioClip[] Music;
	[Header("Music")]
	public AudioClip aMissClip,
	AS_Go,
	AS_Same,
	AS_Lose,
	AS_Draw,
	AS_Win;

	public Player[] Players;
	public Training TrainingG;
	public Camera Cam;

    public AudioClip Click;

    public Vector3 SoundPos;
    public float Vol;

    static public int bankScore = 0;

	void Start () {
        MemoryCard.Scene = 2;

        Debug.Log("Game Start");
        StartCoroutine(MemoryCard.Post(new string[,]{
            {"action", "start"},
            {"mission", Level + ""}
        }));

        bankScore = 0;

		RoundCounter = -1;
		Guide = 0;
		GameResult = -1;
		CurTime = 0f;
		Pause = false;
		GameOn = false;
		Miss = 0;
		
		MusicS = GetComponent<AudioSource>();
		HitPitch = new GameObject();
		HitPitch.transform.position = transform.position;
		HitPitch.AddComponent<AudioSource>();

        SoundPos = new Vector3(0, 0, 0);

        Vol = .4f;

		MusicS.volume = Vol;
		PathG.GetComponent<Path>().Init(Level);

		// An unset hero type becomes 0. The opponent takes (typeH + Level + 1) % 4, so with typeH
		// 0 on level 1 it gets type 2.
		if (MemoryCard.typeH == -1) {
			MemoryCard.typeH = 0;
		}
		Players[0].Init(0, false, MemoryCard.typeH);
		Players[1].Init(1, true, (MemoryCard.typeH + Level + 1)%4);

        CheckEnergy();
        Sync(false);

        Debug.Log(Level);
        Debug.Log(!MemoryCard.Levels[Level].Complete);
        // Tips run only on levels not yet completed.
        Training.TipsOn = !MemoryCard.Levels[Level].Complete;
        TrainingG.Init(Level);

        Invoke("StartGame", 1);
	}
	void StartGame () {
		MusicS.pitch = 1;
		// timeScale is reset here because RepeatMusic raises it during play.
		Time.timeScale = 1;

		Players[0].Talk(true);
		Players[1].Talk(true);

		Players[0].Walk(true);
		Players[1].Walk(true);

		BackAnim.Direction = 1;
		BackAnim.Turn = -1;
		
		GameOn = true;

		TrainingG.OnStart();
	}

	void RepeatMusic () {
		// From round 16 on, or while a tip is showing, a random track among the first three plays;
		// before that, track 0. Each call adds 0.005 to both music pitch and timeScale, so the
		// game speeds up steadily.
		if (RoundCounter >= 16 || Training.CurTip != 0) {
			MusicS.clip = Music[Random.Range(0, 3)];
		} else {
			MusicS.clip = Music[0];
		}
		MusicS.pitch += .005f; 
		Time.timeScale += .005f;
		MusicS.Play();
	}

	// Update is called once per frame
	void Update () {
		float fps = 1f / Time.deltaTime;
		FPS.GetComponent<Text>().text = "FPS "+ fps;
		// Pause is a one-shot request that SetPause clears and turns into a toggle.
		if (Pause) {
			SetPause();
		}
		if (GameOn) {
			CurTime += Time.deltaTime;
		}
		// One round per half second of CurTime. RoundCounter starts at -1, so round 0 fires as
		// soon as CurTime passes 0, and round 1 once it passes 0.5. At most one round runs per
		// frame.
		if (CurTime * 2 > RoundCounter + 1) {
			UpdateRound();
		}
		if (Miss > 0) {
			Click_Miss();
		}
	}

	void CheckEnergy () {
		Arrows[0].GetComponent<Scale>().Change(Players[0].Energy);
		Arrows[1].GetComponent<Scale>().Change(Players[1].Energy);
	}

	public void UpdateRound () {
		if (GameOn) { 
			RoundCounter++;

			if (BackAnim.TimeOut) { // The time's up
				LevelComplete(false);
			}
			
			// Rounds 2, 18, 34 and so on start the next music loop.
			if (RoundCounter % 16 == 2) {
				RepeatMusic();
			}

			if (Training.TipsOn) {
				TrainingG.NewStep(RoundCounter);
			}

			switch (RoundCounter % 4) {
				case 0:
					TrafficG.GetComponent<Traffic>().AddStone();
					Sync(true);
					break;
				case 1:
					Players[0].Down = true;
					Players[1].Down = true;
					if (Training.MetresOn) {
						if (Players[0].Energy < 10) {
							Players[0].Energy++;
						}
						if (Players[1].Energy < 10){
							Players[1].Energy++;
						}
					}
					Result.GetComponent<Result>().UnsetPointers();
					TrafficG.GetComponent<Traffic>().Move(10);
					// The three-in-a-row result drives path banking; GetPath treats 10 as no bank.
					GetPath(TrafficG.GetComponent<Traffic>().check3InRow());
					CheckEnergy();
					UnTapButtons();
					Click_Miss_Off();
					break;
				case 2:
					if (Training.AI) {
						Players[1].gameObject.GetComponent<AI>().Choice();
					}
					break;
				case 3:
					CheckResult();
					CheckEnergy();
					break;	
			}
		}
	}

	public void CheckResult () {
		// Signs are read, then cleared, so the next round starts with no choice from either side.
		int sign1 = Players[0].Sign, sign2 = Players[1].Sign;
		Players[0].Sign = Players[1].Sign = 0;

		int step = Result_Update(sign1, sign2);
		Result.GetComponent<Result>().SetPointers(sign1, sign2, step);
	}

	/// <summary>
	/// Result codes are: 0 player 0 wins on energy, 1 player 1 wins, 2 same sign, 3 different signs
	/// with equal energy, 4 only player 0 chose, 5 only player 1 chose, 6 neither chose. The tables
	/// map each code to an emotion per player and to a sound.
	/// </summary>
	public int Result_Update(int sign1, int sign2) {
		int dir = 0, result = 6;

//		step 0		1		2		3			4		5		6
		int[ , ] _emo = { {0, 1, 3, 2, 0, 4, 4},
		                  {1, 0, 3, 2, 4, 0, 4} };
		AudioClip[] _sound = {AS_Win, AS_Lose, AS_Same, AS_Draw, AS_Win, AS_Lose, null};

		if (sign1 != 0 && sign2 != 0) {
			if (sign1 != sign2) {
				if (Players[0].Energy > Players[1].Energy) { 
					dir = sign1; 
					result = 0;
					GetScore(1, 0);
				}
				if (Players[0].Energy < Players[1].Energy) { 
					dir = sign2; 
					result = 1;
					GetScore(1, 1);
				}
				if (Players[0].Energy == Players[1].Energy) {
					dir = 0;
					result = 3;
				}
			}
			else {
				Players[1].Energy++;
				Players[0].Energy++;
				dir = sign1;
				result = 2;
				GetScore(1, 2);
			}
		} else if (sign1 != 0 && sign2 == 0) {
			dir = sign1; 
			result = 4;
			GetScore(1, 0);
		} else if (sign1 == 0 && sign2 != 0) {
			dir = sign2; 
			result = 5;
			GetScore(1, 1);
		}

		if (result < 6) {
			AudioSource.PlayClipAtPoint(_sound[result]
				, SoundPos, MemoryCard.Volume * (result == 2 || result == 3? Vol: 1));
		}

		Players[0].ShowEmo(_emo[0, result]);
		Players[1].ShowEmo(_emo[1, result]);

		// A player who made no choice loses one multiplier point, down to a floor of 5.
		if (sign1 == 0 && Players[0].Mult > 5) {
			Players[0].Mult--;
		}
		if (sign2 == 0 && Players[1].Mult > 5) {
			Players[1].Mult--;
		}
		DrawMult();

		// Guide folds results to 0-3: 0 and 4 give 0, 1 and 5 give 1, 2 stays 2, 3 and 6 give 3.
		Guide = result == 6? 3: result % 4;
		TrafficG.GetComponent<Traffic>().Move(dir);

		return result;
	}

	/// <summary>
	/// Bank -1 gives player 0 two steps, 1 gives player 1 two, and 0 gives each one. Every value
	/// but 10, including ones no case matches, then pays 5 points by Guide and adds 3 multiplier to
	/// that round's winner (both on Guide 2).
	/// </summary>
	public void GetPath (int bank) {
		switch (bank) {
			case -1:
				if (!PathG.GetComponent<Path>().SetProgress(2, 0)) {
					LevelComplete(true);
				}
				break;
			case 1:
				if (!PathG.GetComponent<Path>().SetProgress(2, 1)) {
					LevelComplete(true);
				}
				break;
			case 0:
				// The || short-circuits, so if player 0's step fills the bar, player 1's step is
				// not taken.
				if (!PathG.GetComponent<Path>().SetProgress(1, 0) ||
				    !PathG.GetComponent<Path>().SetProgress(1, 1)) {
					LevelComplete(true);
				}
				break;
		}

		if (bank != 10) {
			Cam.GetComponent<CameraControl>().OneQuake();
			GetScore(5, Guide);

			if (Guide == 1 || Guide == 2) {
				// Pitch follows the multiplier before the +3: a MultVal of 8 gives pitch 2.
				HitPitch.GetComponent<AudioSource>().pitch = 1 + (Players[1].MultVal() - 1) / 7f;
				Players[1].Mult += 3;
			}
			if (Guide == 0 || Guide == 2) {
				HitPitch.GetComponent<AudioSource>().pitch = 1 + (Players[0].MultVal() - 1) / 7f;
				Players[0].Mult += 3;
			}
			
			HitPitch.GetComponent<AudioSource>().PlayOneShot(AS_Go, MemoryCard.Volume);
			DrawMult();
		}
	}

	public void DrawMult () {
		for (int i = 0; i <= 1; i++) {
			MultText[i].GetComponent<Text>().text = Players[i].DrawMult();
		}
	}

	/// <summary>
	/// o 0 or 1 scores one player, 2 scores both, and any other o scores nothing. With MultOn, val
	/// 5 and MultVal 3 show "+15".
	/// </summary>
	public void GetScore (int val, int o) {
		if (val > 0 && Training.ScoreOn) {
			if (o < 2) {
				val *= Training.MultOn? Players[o].MultVal(): 1;

				GameObject score = Instantiate(AddScore);
				score.GetComponent<AddScore>().Init("+" + val, o);
				score.GetComponent<AddScore>().transform.SetParent(UICanv.transform, false);

				Players[o].Score += val;
				GO_ScoreAllP[o].GetComponent<Text>().text = Players[o].Score + "";


			} else if (o == 2) {
				GameObject score0 = Instantiate(AddScore);
				int val0 = val * (Training.MultOn? Players[0].MultVal(): 1);
				score0.GetComponent<AddScore>().Init("+" + val0, 0);
				score0.GetComponent<AddScore>().transform.SetParent(UICanv.transform, false);
				Players[0].Score += val0;
				GO_ScoreAllP[0].GetComponent<Text>().text = Players[0].Score + "";

				int val1 = val * (Training.MultOn? Players[1].MultVal(): 1);
				GameObject score1 = Instantiate(AddScore);
				score1.GetComponent<AddScore>().Init("+" + val1, 1);
				score1.GetComponent<AddScore>().transform.SetParent(UICanv.transform, false);
				Players[1].Score += val1;
				GO_ScoreAllP[1].GetComponent<Text>().text = Players[1].Score + "";

			}
		}
	}

	public void LevelComplete (bool f) {
		if (f) {
			// End codes passed to Exit: 0 tie, 1 player 0 ahead, 3 player 1 ahead, 2 time out.
			if (Path.Players[0] == Path.Players[1]) {
				Players[0].ShowEmo(3, true);
				Players[1].ShowEmo(3, true);
				WinnerText.GetComponent<Text>().text = Local.GameText[Local.Lang, 4];
				Exit(0);
			}
			if (Path.Players[0] > Path.Players[1]) {
				Players[0].ShowEmo(0, true);
				Players[1].ShowEmo(2, true);
				WinnerText.GetComponent<Text>().text = Local.GameText[Local.Lang, 4];
				Exit(1);
			}
			if (Path.Players[0] < Path.Players[1]) {
				Players[0].ShowEmo(2, true);
				Players[1].ShowEmo(0, true);
				WinnerText.GetComponent<Text>().text = Local.GameText[Local.Lang, 4];
				Exit(3);
			}
		} else {
			Players[0].ShowEmo(1, true);
			Players[1].ShowEmo(1, true);
			WinnerText.GetComponent<Text>().text = Local.GameText[Local.Lang, 5];
			Exit(2);
		}
	}

	public void Click_Miss () {
		// The Miss value picks the message; resetting it to 0 makes it show and sound only once.
		switch (Miss) {
			case 3:
				GO_Miss.GetComponent<Text>().text = Local.GameText[Local.Lang, 7];
				break;
			case 1:
				GO_Miss.GetComponent<Text>().text = Local.GameText[Local.Lang, 14];
				break;
			case 2:
				GO_Miss.GetComponent<Text>().text = Local.GameText[Local.Lang, 15];
				break;
		}
		GO_Miss.SetActive(true);
		Miss = 0;
		AudioSource.PlayClipAtPoint(aMissClip, SoundPos, MemoryCard.Volume * Vol); 
	}

	public void Click_Miss_Off () {
		GO_Miss.SetActive(false);
	}

	void UnTapButtons () {
		foreach (GameObject button in ButtonsG) {
			Buttons b = button.GetComponent<Buttons>();
			// A button stays tinted if either player's current Sign matches its ID.
			if (Players[0].Sign != b.ID && Players[1].Sign != b.ID) {
				b.Untap();
			}
		}
	}
	void Sync (bool f) {
		TrafficG.GetComponent<Traffic>().SyncStones(f);
		foreach (GameObject button in ButtonsG) {
			button.GetComponent<Buttons>().Sync(f);
		}
	}

	public void Exit (int result) {
		// The GameOn guard makes Exit act once per match and ignores it while the game is paused.
		if (GameOn) {
			TrainingG.gameObject.SetActive(false);
			Result.SetActive(false);
			GameOn = false;
			Players[0].Walk(false);
			Players[1].Walk(false);
			BackAnim.Direction = 0;
			BackAnim.Turn = 0;
			GameResult = result;
			Invoke("ShowReport", 3);
		}
	}

	public void ShowReport () {
		FeedBack.GetComponent<Report>().ShowScore(Players[0].Score, Players[1].Score,
		                                          Path.Players[0], Path.Players[1], GameResult);
	}

	public void SetPause () {
		Pause = false;
		// Toggling GameOn halts or resumes the clock, the animations and the music together.
		GameOn = !GameOn;
		Sync(GameOn);

		Players[0].SetPause(GameOn);
		Players[1].SetPause(GameOn);

		if (GameOn) {
			MusicS.Play();
		} else {
			MusicS.Pause();
		}
	}

	public void Home () {
		StartCoroutine(MemoryCard.Post(new string[,]{
			{"action", "leave"}
		}));
		AudioSource.PlayClipAtPoint(Click, SoundPos, MemoryCard.Volume);
		MemoryCard.SetScene(1);
	}
}
