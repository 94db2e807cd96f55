/*
 * Runs the ratings scene: a camera drifts back and forth, a field of stars shines every frame, and
 * a rating request is posted at start. When the reply arrives, MemoryCard sets the static Loaded
 * flag, and the next Update builds one row per record under the canvas. The static Error flag lets
 * other code ask for a dialog, which Update shows once and then clears.
 */
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Set by MemoryCard.Post when the rating reply is parsed, then read and cleared on the main
    /// loop.
    /// </summary>
    public static bool Loaded = false;
    /// <summary>
    /// 1 shows dialog 0 and 2 shows dialog 1; any nonzero value is reset to 0 in the same frame.
    /// </summary>
    public static int Error = 0;

    /// <summary>
    /// 1 moves the camera from CamEndPos to CamStartPos and 2 moves it back; the value flips each
    /// time a leg ends.
    /// </summary>
    int direct;
    float Speed;
    float StartTime;
    public StarC[] Stars;
    public GameObject[] Records;
    public GameObject Cam;
    public GameObject Star;
    public GameObject RcrdV;

    public GameObject SP;
    public GameObject Cnv;
    public GameObject Dialog;
    public Vector3 CamStartPos;
    public Vector3 CamEndPos;

    public AudioClip Click;
    public AudioClip Music;

    void Start ()
    {
        Debug.Log("Level Start");
        // The music clip replays every 11 seconds while this object lives.
        InvokeRepeating("Nature", 0.0f, 11.0f);

        Speed = 4.0f;
        StartTime = Time.time;
        direct = 1;
        CamStartPos = new Vector3(0, -60, -800);
        CamEndPos = new Vector3(0, 0, -800);
        Stars = new StarC[200];
        
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i] = new StarC();
            Stars[i].Init(Instantiate(Star), SP.transform, 1000, 700, -500, 40);
        }
        // Moving the dialog to the last sibling draws it in front of the others.
        Dialog.transform.SetAsLastSibling();
        Dialog.SetActive(false);
        StartCoroutine(MemoryCard.Post(new string[,] { { "action", "rating" } }));
    }

    public void Nature()
    {
        AudioSource.PlayClipAtPoint(Music, new Vector3(0, 0, 0), MemoryCard.Volume);
    }

    public void ToHome()
    {
        AudioSource.PlayClipAtPoint(Click, new Vector3(0, 0, 0), MemoryCard.Volume);
        MemoryCard.SetScene(1);
    }

    void ContentTable()
    {
        // Cleared first, so a single reply builds a single table.
        Loaded = false;
        int i = 0;
        Records = new GameObject[MemoryCard.Records.Length];

        foreach (Record rec in MemoryCard.Records)
        {
            Debug.Log(rec.Name);

            Records[i] = Instantiate(RcrdV);
            Records[i].GetComponent<RecordV>().Init(rec, i);

            Records[i].transform.SetParent(Cnv.transform, false);

            // Rows step down 280 units from y 1150, so row 0 sits at 1150 and row 2 at 590.
            Records[i].transform.localPosition = new Vector3(0, -i * 280 + 1150, 0);
            i++;
        }
    }

	void Update ()
    {
        if (Loaded == true)
        {
            ContentTable();
        }

        // Normalized progress of the current leg; with Speed 4 it reaches 1 four seconds after
        // StartTime.
        float Elapsed = (Time.time - StartTime) / Speed;
        if (Elapsed <= 1)
        {
            if (direct == 1)
            {
                Cam.transform.localPosition = Animo.EasyAnim(CamEndPos, CamStartPos, Elapsed);
            }
            if (direct == 2)
            {
                Cam.transform.localPosition = Animo.EasyAnim(CamStartPos, CamEndPos, Elapsed);
            }
        }
        else
        {
            // Restarting the clock and flipping direction makes the camera ping-pong.
            StartTime = Time.time;
            if (direct == 1)
            {
                direct = 2;
            }
            else if (direct == 2)
            {
                direct = 1;
            }
        }

        foreach (StarC star in Stars)
        {
            star.Shine();
        }

        if (Error == 1)
        {
            Dialog.GetComponent<Dialog>().Show(0);
        }
        if (Error == 2)
        {
            Dialog.GetComponent<Dialog>().Show(1);
        }
        if (Error != 0)
        {
            Error = 0;
        }
    }
}
