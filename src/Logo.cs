using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Splash screen: fades the logo in and then either offers the language choice on first launch or
/// goes straight to the menu.
/// </summary>
public class Logo : MonoBehaviour
{
    public GameObject Zenberix;
    public GameObject Name;
    public GameObject Langs;
    float StartTime;
    bool intro;

    void Start()
    {
        intro = true;
        StartTime = Time.time;
        Langs.SetActive(false);
        Zenberix.SetActive(true);
        Name.SetActive(true);
        StartCoroutine(MemoryCard.Post(new string[,] { { "action", "launch" } }));
	}

    void Update ()
    {
        if (intro == true)
        {
            float T = (Time.time - StartTime);
            // Sine of T*pi/2 rises 0 to 1 by second 1, falls to 0 at 2 and repeats, so the logo
            // pulses twice over 4 seconds.
            if (T <= 4)
            {
                float alpha = (float)Math.Sin(T * Math.PI / 2);
                Zenberix.GetComponent<Image>().color = new Vector4(1, 1, 1, alpha);
                Name.GetComponent<Text>().color = new Vector4(1, 1, 1, alpha);
            }
            else
            {
                // A typeH of -1 means no pet has been chosen yet, i.e. a first launch; the choice
                // is offered until a language is picked (Scene is -1 until then); this Intro then
                // waits, and the one the pick reloads shows the story before the Menu offers the pets.
                if (MemoryCard.typeH == -1 && MemoryCard.Scene == -1)
                {
                    intro = false;
                    Langs.SetActive(true);
                    Zenberix.SetActive(false);
                    Name.SetActive(false);
                }
                else
                {
                    MemoryCard.SetScene(1);
                }
            }
        }
    }
}
