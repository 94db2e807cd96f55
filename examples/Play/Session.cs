// The start: does Unity's part of starting the game, loading its scenes and passing the player's
// typed input on, and nothing more. Commands: wait S, click NAME, type NAME TEXT,
// drag NAME DX DY S, show, quit.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Session
{
    public static void Main(string[] args)
    {
        Launch(args.Length > 0 ? int.Parse(args[0]) : Environment.TickCount);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            try
            {
                Console.Write(Do(line));
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.Message);
            }
        }
    }

    /// <summary>Starts the engine afresh and loads the first scene, Intro, running its Start as
    /// Unity does before the first frame is drawn.</summary>
    public static void Launch(int seed)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
        Scenes.Register();
        SceneManager.LoadScene("Intro");
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>Carries out one typed command; returns what it prints.</summary>
    public static string Do(string line)
    {
        string[] word = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0) return string.Empty;
        switch (word[0])
        {
            case "wait":
                Engine.Run(Number(word[1]));
                return string.Empty;
            case "click":
                GameObject pressed = Find(word[1]);
                Engine.Frame(() => Click(pressed));
                return string.Empty;
            case "type":
                Find(word[1]).GetComponent<InputField>().text = word.Length > 2 ? word[2] : string.Empty;
                return string.Empty;
            case "drag":
                string[] d = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Drag(Find(d[1]), Number(d[2]), Number(d[3]), Number(d[4]));
                return string.Empty;
            case "show":
                return Show();
            default:
                return "? " + word[0] + "\n";
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>An active object by name; a copy made from a prefab answers to the prefab's name too.</summary>
    public static GameObject Find(string name) =>
        Engine.ActiveObjects().FirstOrDefault(g => g.name == name || g.name == name + "(Clone)")
        ?? throw new ArgumentException(name + " is not on screen");

    static void Click(GameObject go)
    {
        Button button = go.GetComponent<Button>();
        if (button != null)
        {
            button.onClick();
            return;
        }
        Engine.Message(go, "OnMouseDown");
        Engine.Message(go, "OnMouseUp");
    }

    /// <summary>Presses the object, moves the mouse by (dx, dy) over s seconds and releases it.
    /// Dragging a scroll view moves its content, with Scroll told while it is dragged.</summary>
    static void Drag(GameObject go, float dx, float dy, float s)
    {
        ScrollRect view = go.GetComponent<ScrollRect>();
        Scroll scroll = view != null && view.enabled ? view.content.GetComponent<Scroll>() : null;
        int frames = Math.Max(1, (int)Math.Round(s / Engine.FrameTime));
        var step = new Vector3(dx / frames, dy / frames, 0);
        Engine.Frame(() =>
        {
            scroll?.Scrolling(true);
            Engine.Message(go, "OnMouseDown");
        });
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(() =>
            {
                Input.mousePosition = Input.mousePosition + step;
                if (scroll != null) view.content.anchoredPosition = view.content.localPosition + step;
            });
        }
        Engine.Frame(() =>
        {
            Engine.Message(go, "OnMouseUp");
            scroll?.Scrolling(false);
        });
    }

    /// <summary>What is on screen: each active button, text and meter.</summary>
    public static string Show()
    {
        var screen = new StringBuilder();
        foreach (GameObject go in Engine.ActiveObjects())
        {
            string text = string.Join(" ", (go.GetComponent<Text>()?.text ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
            Image meter = go.GetComponent<Image>();
            if (go.GetComponent<Button>() != null) screen.AppendLine(("[" + go.name + "] " + text).TrimEnd());
            else if (text.Length > 0) screen.AppendLine(go.name + ": " + text + Gradient(go));
            if (meter != null && Scenes.Meters.Contains(meter)) screen.AppendLine(go.name + ": " + Math.Round(meter.fillAmount * 100) + "%");
            if (go.GetComponent<Traffic>() is Traffic traffic) screen.AppendLine("Stones: " + Stones(traffic.GetStones()));
            if (go.GetComponent<global::Path>() != null) screen.AppendLine("Path: " + global::Path.Players[0] + " + " + global::Path.Players[1] + " of " + global::Path.Range);
        }
        return screen.ToString();
    }

    /// <summary>The stones by their slots' colours: the next, the crossing, then each bank from
    /// the crossing outwards.</summary>
    static string Stones(int[,] slots)
    {
        string[] element = { "fire", "air", "water", "earth" };
        string At(params int[] s) => string.Join(" ", s.Select(i => slots[i, 0] < 0 ? "-" : element[slots[i, 0]]));
        return "next " + At(0) + " | crossing " + At(1) + " | left " + At(7, 6, 5) + " | centre " + At(2, 3, 4) + " | right " + At(8, 9, 10);
    }

    /// <summary>A label's gradient as drawn: its first glyph's top and bottom colours.</summary>
    static string Gradient(GameObject go)
    {
        UIVertex[] mesh = go.GetComponent<Text>().vertices;
        return go.GetComponent<BaseMeshEffect>() == null || mesh.Length < 4 ? string.Empty : " (top " + mesh[0].color + ", bottom " + mesh[3].color + ")";
    }
}
