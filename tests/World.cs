using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the game as the start does: a launch with a save file, typed commands, the
/// server stand-in on this machine or no server at all.</summary>
static class World
{
    static readonly StringWriter log = new StringWriter();
    static readonly Lazy<string> server = new Lazy<string>(() =>
    {
        string port = FreePort();
        Console.SetOut(TextWriter.Synchronized(log));
        GameServer.Build(port).StartAsync().Wait();
        return "http://127.0.0.1:" + port;
    });

    static string FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        string port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
        listener.Stop();
        return port;
    }

    /// <summary>A launch as a new process makes it: the game's statics as MemoryCard's static
    /// constructor leaves them, loaded from the save file (a new one unless given); Intro loaded.</summary>
    public static string Launch(string save = null, bool online = true)
    {
        save ??= System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".playerprefs.json");
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", save);
        HttpClient.DefaultProxy = new WebProxy(online ? server.Value : "http://127.0.0.1:" + FreePort());
        MemoryCard.Scene = -1;
        MemoryCard.tempEG = 0;
        MemoryCard.Records = null;
        MemoryCard.LoadData();
        MemoryCard.Levels[0].Block = MemoryCard.Levels[5].Block = false;
        MemoryCard.selectMode = MemoryCard.typeH == -1;
        MemoryCard.EnergyGrow();
        LevelManager.Loaded = false;
        LevelManager.Error = _MenuManager.LevelUp = 0;
        Posts();
        Session.Launch(1);
        return save;
    }

    public static string Do(params string[] commands) => string.Concat(commands.Select(Session.Do));

    /// <summary>What the server stand-in logged since the last call.</summary>
    public static string Posts()
    {
        lock (log)
        {
            string posts = log.ToString();
            log.GetStringBuilder().Clear();
            return posts;
        }
    }

    /// <summary>A first launch that chooses the language, the Owl and names it Rex.</summary>
    public static string NewPet(string language = "Eng")
    {
        string save = Launch();
        Do("wait 4.5", "click " + language, "wait 4.5", "click Right", "wait 1", "type Name Rex", "click Select", "wait 0.1");
        return save;
    }

    /// <summary>A returning player in the menu, its save file changed first by edit.</summary>
    public static string Returning(Action edit = null, bool online = true)
    {
        string save = NewPet();
        edit?.Invoke();
        MemoryCard.SaveData();
        Launch(save, online);
        Do("wait 4.5");
        return save;
    }

    /// <summary>A mission begun from the menu; tips only on a first pass.</summary>
    public static _GameManager Mission(bool tips = false, Action edit = null)
    {
        Returning(() => { MemoryCard.Levels[0].Complete = !tips; edit?.Invoke(); });
        Do("click Road", "wait 1.5");
        return Get<_GameManager>();
    }

    /// <summary>Plays until the mission ends: each half second sends the stone at the crossing
    /// to the pet's bank when it matches the nearest stone there or the bank is empty, else to the
    /// companion's.</summary>
    public static void PlayOut(int picks = 400)
    {
        for (int i = 0; i < picks && _GameManager.GameResult == -1; i++)
        {
            int[,] stones = Get<Traffic>().GetStones();
            bool mine = stones[7, 0] == -1 || stones[7, 0] == stones[1, 0];
            Do(Training.BigTip ? "click GotIt" : mine ? "click LeftButton" : "click RightButton", "wait 0.5");
        }
    }

    public static T Get<T>() where T : class =>
        Engine.ActiveObjects().Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

    public static string Screen() => Session.Show();
}
