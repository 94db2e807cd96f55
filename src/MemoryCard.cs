/*
 * Holds the player's saved state as static fields and loads and stores it in PlayerPrefs, grows
 * energy over real time, switches scenes and posts events to the game server. The static
 * constructor loads everything on first use, so any scene can read the fields at once. Setters
 * take an optional flag: false assigns the value, true adds it, and the experience setter turns
 * overflow into a level. Post is a coroutine that sends an action form and, for a rating reply,
 * hands the parsed records to LevelManager through its static Loaded flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MemoryCard : MonoBehaviour
{
    /// <summary>
    /// True until a pet is chosen; the menu shows the selection panel while it is set.
    /// </summary>
    public static bool selectMode = false;
    /// <summary>
    /// Index of the last scene loaded through SetScene; -1 until the first call.
    /// </summary>
    public static int Scene = -1;
    public static float Volume = 0.8f;

    /// <summary>
    /// The first argument must equal the array index, because Level.CheckComplete unlocks Levels[ID
    /// + 1].
    /// </summary>
    public static Level[] Levels =
    {
        new Level(0, 15, 140, 0, 0, new int[] {0,1,3}),
        new Level(1, 20, 140, 0, 0, new int[] {0,1,3}),
        new Level(2, 25, 150, 0, 0, new int[] {0,1,3}),
        new Level(3, 30, 200, 0, 0, new int[] {0,1,3}),
        new Level(4, 35, 250, 0, 0, new int[] {0,1,3}),            
        new Level(5, 40, 300, 0, 0, new int[] {0,1,3}),
    };
    /// <summary>
    /// Experience needed to leave each player level: level 0 needs 15 and level 1 needs 20. SetExp
    /// stops levelling once levelH reaches 10.
    /// </summary>
    public static int[] Llimits = { 15, 20, 30, 40, 50, 60, 70, 80, 90, 100 };

    public static int expH;
    public static int typeH;
    public static int levelH;
    public static int moneyH;
    public static int energyH;
    public static int energyMaxH;
    public static float energyTimeH;
    public static float energyGSH;
    /// <summary>
    /// Fractional energy carried between EnergyGrow calls; it is not saved.
    /// </summary>
    public static float tempEG = 0;
    public static Record[] Records;
    public static string nameH = "No Name";

    /// <summary>
    /// Runs once, on first access to any static member, after the field initializers, so Levels
    /// already exists for LoadData.
    /// </summary>
    static MemoryCard()
    {
        LoadData();

        // Levels 0 and 5 are unlocked whatever was stored.
        Levels[0].Block = false;
        Levels[5].Block = false;

        // -1 is the stored default when no pet was ever saved.
        if (typeH == -1)
        {
            selectMode = true;
        }

        EnergyGrow();
    }

    public static void LoadData()
    {
        Local.Lang = PlayerPrefs.GetInt("lang", 1);
        expH = PlayerPrefs.GetInt("expH", 0);
        typeH = PlayerPrefs.GetInt("typeH", -1);
        levelH = PlayerPrefs.GetInt("levelH", 0);
        moneyH = PlayerPrefs.GetInt("moneyH", 0);
        energyMaxH = PlayerPrefs.GetInt("energyMaxH", 0);
        energyTimeH = PlayerPrefs.GetFloat("energyTimeH", 0);
        energyGSH = PlayerPrefs.GetFloat("energyGSH", 0);
        energyH = PlayerPrefs.GetInt("energyH", 0);
        nameH = PlayerPrefs.GetString("nameH", "No Name");

        foreach (Level lvl in Levels)
        {
            lvl.LoadData();
        }
    }

    public static void SaveData()
    {
        PlayerPrefs.SetInt("lang", Local.Lang);
        PlayerPrefs.SetInt("expH", expH);
        PlayerPrefs.SetInt("typeH", typeH);
        PlayerPrefs.SetInt("levelH", levelH);
        PlayerPrefs.SetInt("moneyH", moneyH);
        PlayerPrefs.SetInt("energyMaxH", energyMaxH);
        PlayerPrefs.SetFloat("energyTimeH", energyTimeH);
        PlayerPrefs.SetFloat("energyGSH", energyGSH);
        PlayerPrefs.SetInt("energyH", energyH);
        PlayerPrefs.SetString("nameH", nameH);

        foreach (Level lvl in Levels)
        {
            lvl.SaveData();
        }
    }

    /// <summary>
    /// With f true, adding 8 to expH 10 at levelH 0 gives 18, which reaches 15, leaves 3 and raises
    /// the level. Only one level is gained per call, even if the remainder exceeds the next limit.
    /// </summary>
    public static void SetExp(int t, bool f = false)
    {
        if (f == false)
        {
            expH = t;
        }
        else
        {
            expH += t;
            if (levelH < Llimits.Length)
            {
                if (expH >= Llimits[levelH])
                {
                    expH -= Llimits[levelH];
                    SetLevel(1, true);
                }
            }
        }
    }

    public static void SetLevel(int t, bool f = false)
    {
        if (f == false)
        {
            levelH = t;
        }
        else
        {
            levelH += t;
            // Flags the menu to show the level-up dialog on its next TurnMode.
            _MenuManager.LevelUp = 1;
        }
    }

    public static void SetMoney(int t, bool f = false)
    {
        if (f == false)
        {
            moneyH = t;
        }
        else
        {
            moneyH += t;
        }
    }

    public static void SetEnergy(int t, bool f = false)
    {
        if (f == false)
        {
            energyH = t;
        }
        else
        {
            energyH += t;
        }

        // Only the upper bound is enforced, so energyMaxH has to be set before energy.
        if (energyH > energyMaxH)
        {
            energyH = energyMaxH;
        }
    }

    public static void SetEnergyMax(int t, bool f = false)
    {
        if (f == false)
        {
            energyMaxH = t;
        }
        else
        {
            energyMaxH += t;
        }
    }

    public static void SetType(int t)
    {
        typeH = t;
    }

    public static void SetEnergyGSH(float t)
    {
        energyGSH = t;
    }

    public static void SetName(string t)
    {
        nameH = t;
    }

    public static void EnergyGrow()
    {
        // Wall-clock seconds since a fixed UTC epoch, so growth counts time while the app is
        // closed.
        float time = (float)(DateTime.UtcNow - new DateTime(2018, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        // 0 means there is no reference time: the call only stamps the clock and grants nothing.
        if (energyTimeH != 0)
        {
            // Example: a rate of 0.25 and 10 seconds elapsed add 2.5; 2 energy is granted and 0.5
            // is carried to the next call.
            tempEG += ((time - energyTimeH) * energyGSH);
            if (tempEG >= 1)
            {
                SetEnergy((int)Mathf.Floor(tempEG), true);
                tempEG -= Mathf.Floor(tempEG);
            }
        }
        energyTimeH = time;
    }

    public static void SetScene(int s)
    {
        // Index s selects the name: 0 Intro, 1 Menu, 2 Game, 3 Lang, 4 Levels; only Game runs in
        // landscape.
        string[] scenes = new string[5] { "Intro", "Menu", "Game", "Lang", "Levels" };
        switch (s)
        {
            case 0:
            case 1:
                Screen.orientation = ScreenOrientation.Portrait;
                break;
            case 2:
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                break;
            case 3:
            case 4:
                Screen.orientation = ScreenOrientation.Portrait;
                break;
        }
        SceneManager.LoadScene(scenes[s]);
        // LoadScene finishes on a later frame, so Scene already holds the new value when the
        // loaded scene's Start methods read it.
        Scene = s;
    }

    public static IEnumerator Post(string[,] data)
    {
        WWWForm Data = new WWWForm();
        string Action = string.Empty;
        // Each row is a name/value pair, and Length counts both columns, so a two-row array has
        // Length 4 and adds two fields.
        for (int i=0; i < (data.Length / 2); i++)
        {
            if(data[i, 0] == "action")
            {
                Action = data[i, 1];
            }
            Data.AddField(data[i, 0], data[i, 1]);
        }
        // Every request also carries the device's unique identifier.
        Data.AddField("uid", SystemInfo.deviceUniqueIdentifier);

        Debug.Log(Action);

        yield return null;

        WWW Query = new WWW("http://game-server.example/server/db.php", Data);
        // Yielding the request suspends the coroutine until the response or an error arrives.
        yield return Query;
        
        if (Query.error != null)
        {
            Debug.Log("Server does not respond : " + Query.error);
        }
        else
        {
            // Only rating replies are consumed; other actions ignore the response.
            switch (Action)
            {
                case "rating":
                    Records = JsonHelper.FromJson<Record>(Query.text);
                    LevelManager.Loaded = true;
                    break;
            }
        }
        Query.Dispose();
    }
}

public static class JsonHelper
{
    /// <summary>
    /// JsonUtility cannot parse a top-level array, so the text must be an object whose Items field
    /// holds the array.
    /// </summary>
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper, prettyPrint);
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}

[Serializable]
public class Record
{
    public string Name;
    public string Level;
    public string Score;
}

public class Level
{
    public bool Block;
    public bool Complete;
    public int Range;
    public float Day;
    public int PassExp;
    public int RecordExp;
    public int PassDmd;
    public int RecordDmd;
    public int[] Mission;
    public int ID;

    /// <summary>
    /// New levels start blocked and uncompleted, with zero records, until LoadData reads the stored
    /// values.
    /// </summary>
    public Level(int id, int r, float t, int pe, int pd, int[] ms)
    {
        Range = r;
        Day = t;
        PassExp = pe;
        PassDmd = pd;
        ID = id;
        Mission = ms;
        Block = true;
        Complete = false;
        RecordExp = 0;
        RecordDmd = 0;
    }

    /// <summary>
    /// Passes when r is one of the Mission values and re and rd reach PassExp and PassDmd. With
    /// Mission {0,1,3} and zero thresholds, r 1 passes and r 2 fails. The records are raised either
    /// way.
    /// </summary>
    public bool CheckComplete(int r, int re, int rd)
    {
        bool b = false;
        foreach (int m in Mission)
        {
            if (m == r)
            {
                b = true;
            }
        }

        if (PassExp > re)
        {
            b = false;
        }

        if (PassDmd > rd)
        {
            b = false;
        }

        if (b == true && Complete == false)
        {
            Complete = b;
            // The last level has no successor to unlock.
            if ((ID + 1) < MemoryCard.Levels.Length)
            {
                MemoryCard.Levels[ID + 1].Block = false;
            }
        }

        if (re > RecordExp)
        {
            RecordExp = re;
        }

        if (rd > RecordDmd)
        {
            RecordDmd = rd;
        }

        return b;
    }

    public void LoadData()
    {
        // Keys carry the ID as a suffix, so each level stores four separate preferences.
        Block = PlayerPrefs.GetInt("LvlBlock" + ID, 1) == 1;
        Complete = PlayerPrefs.GetInt("LvlComp" + ID, 0) == 1;
        RecordExp = PlayerPrefs.GetInt("LvlExp" + ID, 0);
        RecordDmd = PlayerPrefs.GetInt("LvlDmd" + ID, 0);
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt("LvlBlock" + ID, Block ? 1 : 0);
        PlayerPrefs.SetInt("LvlComp" + ID, Complete ? 1 : 0);
        PlayerPrefs.SetInt("LvlExp" + ID, RecordExp);
        PlayerPrefs.SetInt("LvlDmd" + ID, RecordDmd);
    }
}
