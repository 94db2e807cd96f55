/*
 * Drives the menu scene, showing the pet-selection panel on first run and otherwise the hero panel
 * with level, money, name, experience and a live energy bar. SelectHero seeds a new player, saves,
 * notifies the server and then switches to the hero panel through TurnMode. Game spends energy
 * equal to the current level's Range and loads the game scene, or shows the not-enough-energy
 * dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class _MenuManager : MonoBehaviour
{
    public GameObject selectInfo;
    public GameObject heroInfo;
    public GameObject Vigvam;
    public GameObject Content;
    public GameObject Dialog;

    public GameObject levelG;
    public GameObject starG;
    public GameObject energyG;
    public GameObject moneyG;
    public GameObject nameG;
    public GameObject nameIG;

    public AudioClip Click;
    public AudioClip Music;
    /// <summary>
    /// Set by MemoryCard.SetLevel during play and cleared in TurnMode.
    /// </summary>
    public static int LevelUp = 0;
    
    void Start()
    {
        Debug.Log("Menu Start");
        InvokeRepeating("Nature", 0.0f, 11.0f);

        if (MemoryCard.selectMode == true)
        {
            heroInfo.SetActive(false);
            selectInfo.SetActive(true);
            Vigvam.SetActive(false);
            BackAnim.Direction = 1;
        }
        else
        {
            TurnMode();
        }
    }

    public void TurnMode()
    {
        MemoryCard.SaveData();
        heroInfo.SetActive(true);
        selectInfo.SetActive(false);

        // Stored levels are zero-based, so the label counts from 1.
        levelG.GetComponent<Text>().text = (MemoryCard.levelH + 1) + "";
        moneyG.GetComponent<Text>().text = MemoryCard.moneyH + "";
        nameG.GetComponent<Text>().text = MemoryCard.nameH;
        // Experience toward the next level: 3 of 20 fills 0.15 of the star.
        starG.GetComponent<Image>().fillAmount = (float)MemoryCard.expH / MemoryCard.Llimits[MemoryCard.levelH];

        // Ticks about once per energy unit; a rate of 0.25 per second gives a call every 4
        // seconds.
        InvokeRepeating("SetEnergy", 0.0f, 1/MemoryCard.energyGSH);

        Dialog.transform.SetAsLastSibling();
        Dialog.SetActive(false);

        // LevelUp is set by SetLevel during play and consumed here, so the level-up dialog appears
        // once on returning to the menu.
        if (LevelUp != 0)
        {
            StartCoroutine(MemoryCard.Post(new string[,] { { "action", "levelUp" }, { "level", MemoryCard.levelH + "" } }));
            Dialog.GetComponent<Dialog>().Show(2);
            LevelUp = 0;
        }
    }

    public void SetEnergy()
    {
        MemoryCard.EnergyGrow();
        MemoryCard.SaveData();
        // 50 of 100 fills half the bar.
        energyG.GetComponent<Image>().fillAmount = (float)MemoryCard.energyH / MemoryCard.energyMaxH;
    }

    public void LClick()
    {
        AudioSource.PlayClipAtPoint(Click, new Vector3(0, 0, 0), MemoryCard.Volume);

        // The arrows only scroll the pet list while a pet is being selected.
        if (MemoryCard.selectMode == true)
        {
            Content.GetComponent<Scroll>().LClick();
        }
    }

    public void RClick()
    {
        AudioSource.PlayClipAtPoint(Click, new Vector3(0, 0, 0), MemoryCard.Volume);

        if (MemoryCard.selectMode == true)
        {
            Content.GetComponent<Scroll>().RClick();
        }
    }

    public void Nature()
    {
        AudioSource.PlayClipAtPoint(Music, new Vector3(0, 0, 0), MemoryCard.Volume);
    }

    public void Shop()
    {
        AudioSource.PlayClipAtPoint(Click, new Vector3(0, 0, 0), MemoryCard.Volume);
        MemoryCard.SetScene(4);
    }

    public void Game()
    {
        AudioSource.PlayClipAtPoint(Click, new Vector3(0, 0, 0), MemoryCard.Volume);
        MemoryCard.EnergyGrow();
        MemoryCard.SaveData();
        Level lvl = MemoryCard.Levels[MemoryCard.levelH];
        // Energy equal to the level's Range is enough.
        if (MemoryCard.energyH >= lvl.Range)
        {
            // Level 0 has Range 15, so energy 50 drops to 35.
            MemoryCard.SetEnergy(-lvl.Range, true);
            // Zeroing the timestamp makes the next EnergyGrow grant nothing for time spent in the
            // game.
            MemoryCard.energyTimeH = 0;
            _GameManager.Level = lvl.ID;
            MemoryCard.SetScene(2);
        }
        else
        {
            Dialog.GetComponent<Dialog>().Show(1);
        }
    }

    public void SelectHero()
    {
        AudioSource.PlayClipAtPoint(Click, new Vector3(0, 0, 0), MemoryCard.Volume);
        MemoryCard.selectMode = false;
        MemoryCard.SetType(Content.GetComponent<Scroll>().Selected);
        MemoryCard.SetEnergyGSH(0.25f);
        // The maximum is set before energy because SetEnergy clamps to energyMaxH, which may still
        // hold the stored default of 0.
        MemoryCard.SetEnergyMax(100);
        MemoryCard.SetEnergy(50);
        MemoryCard.SetMoney(0);
        MemoryCard.SetLevel(0);
        MemoryCard.SetExp(0);
        MemoryCard.SetName(nameIG.GetComponent<Text>().text);
        MemoryCard.SaveData();

        StartCoroutine(MemoryCard.Post(new string[,] { { "action", "select" }, { "lang", Local.Lang + "" }, { "type", MemoryCard.typeH + "" }, { "name", MemoryCard.nameH } }));
        // This second request sends the typed name along with the running platform.
        StartCoroutine(MemoryCard.Post(new string[,] { { "action", "create" }, { "name", nameIG.GetComponent<Text>().text }, { "social", Application.platform + "" } }));
        TurnMode();
    }
}
