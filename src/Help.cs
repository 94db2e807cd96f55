/*
 * In-game help overlay. Start fills the labels from Local.Help for the current language and hides
 * them. Show toggles them with a click sound and reports a "help" action. It can also raise the
 * shared Pause request, which _GameManager.Update turns into a toggle of GameOn.
 */
using UnityEngine;
using UnityEngine.UI;

public class Help : MonoBehaviour {
    public GameObject Butts, Path, Scr;
    private bool show;
    public GameObject[] Srch;

    public AudioClip Click; 

	// Use this for initialization
	void Start () {
        Butts.transform.GetChild(1).GetComponent<Text>().text = Local.Help[Local.Lang, 0];
        Butts.transform.GetChild(3).GetComponent<Text>().text = Local.Help[Local.Lang, 0];
        Path.GetComponent<Text>().text = Local.Help[Local.Lang, 2];
        Scr.transform.GetChild(0).GetComponent<Text>().text = Local.Help[Local.Lang, 3];
        Scr.transform.GetChild(1).GetComponent<Text>().text = Local.Help[Local.Lang, 4];
        Srch[0].GetComponent<Text>().text = Local.Help[Local.Lang, 8];
        Srch[1].GetComponent<Text>().text = Local.Help[Local.Lang, 9];

        Butts.SetActive(false);
        Path.SetActive(false);
        Scr.SetActive(false);

        Srch[0].SetActive(false);
        Srch[1].SetActive(false);
	}
	
	public void Show () {
        AudioSource.PlayClipAtPoint(Click, new Vector3(0f, 0f, 0f), MemoryCard.Volume);
		show =! show;
		// A pause toggle is requested when opening help during play, or when closing it while play
		// is stopped, so the game state follows the overlay. While Training.BigTip is set, the
		// game state is left alone.
		if ((show && _GameManager.GameOn && !Training.BigTip) ||
		    (!show && !_GameManager.GameOn && !Training.BigTip)) {

			_GameManager.Pause = true;
		}

        StartCoroutine(MemoryCard.Post(new string[,]{
            {"action", "help"}
        }));

        Butts.SetActive(show);
        Path.SetActive(show);

        // The score hints appear only on levels above 0.
        if (_GameManager.Level > 0) {
            Scr.SetActive(show);
        }

        Srch[0].SetActive(show);
        Srch[1].SetActive(show);
	}
}
