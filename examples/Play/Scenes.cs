// The start's scenes: each builder makes what Unity would load from the scene file, with the
// fields that the scripts read wired and blank placeholders for the art. No scene file is written.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>The images that are meters, whose fill `show` prints.</summary>
    public static readonly List<Image> Meters = new List<Image>();

    /// <summary>
    /// Each name must match the one passed to SceneManager.LoadScene, as "Intro" is in
    /// Session.Launch; each builder takes no arguments and makes its whole scene when that name is
    /// loaded.
    /// </summary>
    public static void Register()
    {
        Engine.Register("Intro", Intro);
        Engine.Register("Menu", Menu);
        Engine.Register("Game", Game);
        Engine.Register("Levels", Levels);
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // SetParent with false keeps the local transform as it was instead of keeping the world
        // position, so positions set later are relative to the parent.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static GameObject Label(string name, GameObject parent, string text = "")
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Text>().text = text;
        return go;
    }

    /// <summary>
    /// A meter image is listed in Meters, and Session.Show prints its fillAmount as a percentage;
    /// Scale.Change(7), for example, sets 0.7, which shows as 70%.
    /// </summary>
    static GameObject Picture(string name, GameObject parent, bool meter = false)
    {
        GameObject go = Obj(name, parent);
        Image image = go.AddComponent<Image>();
        if (meter) Meters.Add(image);
        return go;
    }

    static GameObject Sprite(string name, GameObject parent, bool active = true)
    {
        GameObject go = Obj(name, parent, active);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>A button: its onClick as the scene wires it, its label text on the same object.</summary>
    static GameObject Press(string name, GameObject parent, Action onClick, bool image = false)
    {
        // Starting from Label puts the Text and the Button on one object, which is what
        // Session.Show prints as "[name] text".
        GameObject go = Label(name, parent);
        go.AddComponent<Button>().onClick = onClick;
        if (image) go.AddComponent<Image>();
        return go;
    }

    /// <summary>
    /// The wiring runs immediately after AddComponent, before Add returns. Values that a lambda
    /// captures, such as a loop variable, are therefore read at their current value. Returning the
    /// component lets later lines bind its methods to buttons.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> wire) where T : Component, new()
    {
        var c = go.AddComponent<T>();
        wire(c);
        return c;
    }

    static AudioClip Clip() => new AudioClip();

    /// <summary>
    /// The returned object carries the InputField, so Session's type command on this name sets its
    /// text. The holder and typed labels come out through out parameters for the caller to store.
    /// </summary>
    static GameObject InputBox(string name, GameObject parent, out GameObject holder, out GameObject typed)
    {
        GameObject go = Obj(name, parent);
        holder = Label(name + "Holder", go);
        typed = Label(name + "Text", go);
        InputField field = go.AddComponent<InputField>();
        field.placeholder = holder.GetComponent<Text>();
        field.textComponent = typed.GetComponent<Text>();
        return go;
    }

    /// <summary>A hero prefab: three sprites an emotion (silence showing), four particle
    /// systems, the Torso and Head animations.</summary>
    static GameObject HeroPrefab(int type)
    {
        GameObject go = Engine.Prefab(Obj(Local.Heroes[0, type]));
        go.transform.localPosition = new Vector3(0, -100, 0);
        var sprites = new GameObject[15];
        // i / 3 == 4 holds only for i 12, 13 and 14; for example 13 / 3 is 4, so that sprite
        // starts active. Sprites 0 to 11 start hidden.
        for (int i = 0; i < 15; i++) sprites[i] = Sprite("Sprite" + i, go, i / 3 == 4);
        var fluids = new GameObject[4];
        for (int i = 0; i < 4; i++) fluids[i] = Obj("Fluid" + i, go);
        Array.ForEach(fluids, f => f.AddComponent<ParticleSystem>());
        GameObject torso = Obj("Torso", go), head = Obj("Head", torso);
        torso.AddComponent<Animation>();
        head.AddComponent<Animation>();
        Add<Hero>(go, h => { h.Sprites = sprites; h.Fluids = fluids; h.Torso = torso; h.Head = head; });
        return go;
    }

    static GameObject[] HeroPrefabs()
    {
        // One prefab for each type index 0 to 3, so the type passed to Player.Init picks from this
        // array.
        var heroes = new GameObject[4];
        for (int i = 0; i < 4; i++) heroes[i] = HeroPrefab(i);
        return heroes;
    }

    /// <summary>The landscape, sky, sun and clouds that turn with the day.</summary>
    static void Background(params GameObject[] extraParts)
    {
        GameObject back = Obj("Back");
        GameObject mount = Sprite("Mount", back), forest = Sprite("Forest", back), grass = Sprite("Grass", back);
        // The cloud is made without a parent, so it does not hang under Back.
        GameObject cloud = Engine.Prefab(Sprite("Cloud", null));
        var parts = new List<GameObject> { mount, forest, grass };
        // The extra parts follow mount, forest and grass in that order. Menu passes its vigvam
        // here and Game passes nothing.
        parts.AddRange(extraParts);
        Add<BackAnim>(Obj("BackAnim"), b =>
        {
            b.Mount = mount; b.Forest = forest; b.Grass = grass; b.Back = back;
            b.Sky = Sprite("Sky", back); b.Sun = Sprite("Sun", back); b.Cloud = cloud;
            b.Parts = parts.ToArray();
        });
    }

    static GameObject DialogPanel(GameObject parent)
    {
        // The panel starts inactive. The Dialog component is added before the buttons so that Ok
        // and No can be bound to its methods.
        GameObject panel = Obj("Dialog", parent, false);
        Dialog dialog = panel.AddComponent<Dialog>();
        dialog.DName = Label("DialogName", panel);
        dialog.DText = Label("DialogText", panel);
        dialog.DOK = Press("Ok", panel, dialog.Ok);
        dialog.DNO = Press("No", panel, dialog.No);
        dialog.Click = Clip();
        return panel;
    }

    static void Intro()
    {
        // Every builder clears Meters first, so meter images from the previously loaded scene drop
        // out of Show's output.
        Meters.Clear();
        GameObject canvas = Obj("Canvas");
        Local local = Obj("Local").AddComponent<Local>();
        GameObject langs = Obj("Langs", canvas);
        // The image flag gives the language buttons an Image as well as the label text.
        local.EngG = Press("Eng", langs, local.Eng, true);
        local.RusG = Press("Rus", langs, local.Rus, true);
        local.Story = Label("Story", canvas);
        local.Click = Clip();
        Add<Logo>(Obj("Logo", canvas), l => { l.Zenberix = Picture("Zenberix", canvas); l.Name = Label("Name", canvas); l.Langs = langs; });
    }

    static void Menu()
    {
        Meters.Clear();
        GameObject canvas = Obj("Canvas");
        // The vigvam sprite has no parent; it is both a background part and menu.Vigvam.
        GameObject vigvam = Sprite("vigvam", null);
        Background(vigvam);

        GameObject carousel = Obj("Carousel", canvas);
        GameObject content = Obj("Content", carousel);
        carousel.AddComponent<ScrollRect>().content = content.transform as RectTransform;

        var menu = Obj("MenuManager").AddComponent<_MenuManager>();
        Local local = Obj("Local").AddComponent<Local>();
        GameObject select = Obj("SelectInfo", canvas);
        GameObject petName = Label("PetName", select);
        local.MLButt = Press("Left", select, menu.LClick);
        local.MRButt = Press("Right", select, menu.RClick);
        // The typed-text label becomes menu.nameIG and the placeholder label becomes
        // local.MHolder; the field itself is found by the name "Name".
        InputBox("Name", select, out local.MHolder, out menu.nameIG);
        local.MSelect = Press("Select", select, menu.SelectHero);

        GameObject hero = Obj("HeroInfo", canvas);
        menu.levelG = Label("Level", hero);
        menu.starG = Picture("Star", hero, true);
        menu.energyG = Picture("EnergyBar", hero, true);
        local.MEnergy = Label("Energy", hero);
        menu.moneyG = Label("Jewels", hero);
        menu.nameG = Label("HeroName", hero);
        local.MGame = Press("Road", hero, menu.Game);
        local.MShop = Press("Top10", hero, menu.Shop);

        // These seven labels each get the same yellow-to-orange gradient and a SetDirty bound to
        // their own Text. Session.Gradient reports the drawn colours.
        foreach (GameObject l in new[] { local.MLButt, local.MRButt, local.MSelect, local.MGame, local.MShop, local.MEnergy, local.MHolder })
        {
            Add<UITextGradient>(l, g => { g.m_color1 = new Color(1f, .9f, .3f); g.m_color2 = new Color(1f, .5f, .1f); });
            Add<SetDirty>(l, d => d.m_graphic = l.GetComponent<Text>());
        }

        // The carousel gets its own four hero prefabs, made separately from those the Game scene
        // makes.
        Add<Scroll>(content, s => { s.SC = carousel; s.Heroes = HeroPrefabs(); s.tName = petName; });
        menu.selectInfo = select;
        menu.heroInfo = hero;
        menu.Vigvam = vigvam;
        menu.Content = content;
        menu.Dialog = DialogPanel(canvas);
        // The chained assignment stores one clip in all three fields.
        menu.Click = menu.Music = local.Click = Clip();
    }

    static void Game()
    {
        Meters.Clear();
        GameObject canvas = Obj("Canvas");
        // The Canvas component is needed because gm.UICanv reads it back from this object further
        // down.
        canvas.AddComponent<Canvas>();
        Background();
        GameObject camera = Obj("Camera");
        camera.transform.localPosition = new Vector3(0, 0, -800);
        Camera cam = camera.AddComponent<Camera>();
        Add<CameraControl>(camera, c => c.Cam = cam);

        GameObject managerG = Obj("GameManager");
        managerG.AddComponent<AudioSource>();
        var gm = managerG.AddComponent<_GameManager>();
        Local local = Obj("Local").AddComponent<Local>();

        GameObject addScore = Engine.Prefab(Obj("AddScore"));
        Add<AddScore>(addScore, a => a.TextS = Label("Score", addScore));

        GameObject pathG = Obj("Path", canvas);
        Add<Path>(pathG, p => { p.Begin = Picture("Begin", pathG); p.End = Picture("End", pathG); p.Step = Picture("Step", pathG); });

        GameObject trafficG = Obj("Traffic", canvas);
        // Eleven slots match Traffic's rows 0 to 10: slot 0 holds the next stone, slot 1 the
        // crossing, and slots 2 to 10 the three banks. Each slot starts inactive until
        // Traffic.Show turns on the filled ones.
        var slots = new GameObject[11];
        for (int i = 0; i < 11; i++)
        {
            slots[i] = Picture("Stone" + i, trafficG);
            slots[i].AddComponent<Animation>();
            slots[i].SetActive(false);
        }
        var traffic = Add<Traffic>(trafficG, t => t.Slots = slots);

        var players = new Player[2];
        var buttons = new GameObject[2];
        GameObject[] heroes = HeroPrefabs();
        // Each player holds the same buttons array. Entries filled later in this loop are still
        // visible to the first player, because the array is shared rather than copied.
        for (int i = 0; i < 2; i++)
        {
            players[i] = Obj(i == 0 ? "Pet" : "Companion", canvas).AddComponent<Player>();
            players[i].Heroes = heroes;
            players[i].ButtonsG = buttons;
            buttons[i] = Picture(i == 0 ? "LeftButton" : "RightButton", canvas);
            buttons[i].AddComponent<Animation>();
        }
        for (int i = 0; i < 2; i++)
        {
            GameObject pointer = Label(buttons[i].name + "Pointer", buttons[i], "^");
            pointer.SetActive(false);
            // ID -1 is the left button and 1 the right. Player.Click taps the button whose ID
            // equals the chosen direction, and Traffic uses the same values to pick a bank.
            Add<Buttons>(buttons[i], b => { b.Player1 = players[0]; b.Player2 = players[1]; b.Pointer = pointer; b.ID = i == 0 ? -1 : 1; });
        }
        // Only the companion, players[1], gets the AI component, with the pet as its opponent and
        // the Path component just built.
        Add<AI>(players[1].gameObject, a => { a.TrafficG = traffic; a.Op = players[0]; a.Pt = pathG.GetComponent<Path>(); });

        GameObject resultG = Obj("Result", canvas);
        Add<Result>(resultG, r => { r.ButtonsG = buttons; r.Word = Label("Word", resultG); });

        GameObject tip = Obj("Tip", canvas);
        var training = Add<Training>(tip, t => { t.TipText = Label("TipText", tip); t.Click = Clip(); });
        // The Got it button is bound to the Training instance that Add returned.
        local.Next = Press("GotIt", tip, training.GotIt);

        // The report starts hidden; Report.ShowScore activates it and hides the form.
        GameObject report = Obj("Report", canvas, false);
        GameObject form = Obj("Form", report);
        var reportC = Add<Report>(report, r =>
        {
            local.Exp = Label("ExperienceLabel", report);
            r.ExpV = Label("Experience", report);
            local.Dmd = Label("JewelsLabel", report);
            r.DmdV = Label("Jewels", report);
            r.Form = form;
            r.Click = Clip();
            local.FeedBack = Label("FormTitle", form);
            // The feedback field is shared by Report, which sends its text, and by Local. Its two
            // labels are discarded.
            r.Field = local.Report = InputBox("Feedback", form, out _, out _).GetComponent<InputField>();
        });
        // These buttons are made after Add returns, because they need the Report component's
        // methods.
        local.Feed = Press("Feed", report, reportC.Feed);
        local.Home = Press("Home", report, gm.Home);
        local.Send = Press("Send", form, reportC.Send);
        local.Skip = Press("Skip", form, reportC.Skip);
        local.Click = Clip();

        GameObject helpG = Obj("HelpLabels", canvas);
        GameObject butts = Obj("ButtonHelp", helpG), scr = Obj("ScoreHelp", helpG);
        // There are four button-help labels and two score-help labels, which Help reaches through
        // their parents.
        for (int i = 0; i < 4; i++) Label("ButtonHelp" + i, butts);
        for (int i = 0; i < 2; i++) Label("ScoreHelp" + i, scr);
        var help = Add<Help>(helpG, h =>
        {
            h.Butts = butts; h.Path = Label("PathHelp", helpG); h.Scr = scr;
            h.Srch = new[] { Label("EnergyHelp0", helpG), Label("EnergyHelp1", helpG) };
            h.Click = Clip();
        });
        Press("Help", canvas, help.Show);

        gm.UICanv = canvas.GetComponent<Canvas>();
        gm.AddScore = addScore;
        gm.Result = resultG;
        gm.PathG = pathG;
        gm.GO_ScoreB = Obj("ScoreBoard", canvas);
        gm.FPS = Label("FPS", canvas);
        gm.TrafficG = trafficG;
        gm.GO_ScoreAllP = new[] { Label("Jewels0", canvas), Label("Jewels1", canvas) };
        // The two energy images are meters with Scale, so a Scale.Change call shows up as a
        // percentage in Show.
        gm.Arrows = new[] { Picture("Energy0", canvas, true), Picture("Energy1", canvas, true) };
        Array.ForEach(gm.Arrows, a => a.AddComponent<Scale>());
        gm.ButtonsG = buttons;
        gm.MultText = new[] { Label("Mult0", canvas), Label("Mult1", canvas) };
        gm.WinnerText = Label("Winner", canvas);
        gm.GO_Miss = Label("Miss", canvas);
        gm.FeedBack = report;
        gm.Music = new[] { Clip(), Clip(), Clip() };
        // All seven sound fields share one clip.
        gm.aMissClip = gm.AS_Go = gm.AS_Same = gm.AS_Lose = gm.AS_Draw = gm.AS_Win = gm.Click = Clip();
        gm.Players = players;
        gm.TrainingG = training;
        gm.Cam = cam;
    }

    static void Levels()
    {
        Meters.Clear();
        GameObject canvas = Obj("Canvas");
        GameObject rowPrefab = Engine.Prefab(Obj("Record"));
        // The row prefab's three labels are wired to RecordV as children of the row, so every copy
        // carries its own labels.
        Add<RecordV>(rowPrefab, r => { r.TName = Label("Name", rowPrefab); r.TLevel = Label("Level", rowPrefab); r.TScore = Label("Score", rowPrefab); });
        var manager = Add<LevelManager>(Obj("LevelManager"), m =>
        {
            // The camera object is made inside the wiring and gets a Camera component before the
            // lambda returns.
            m.Cam = Obj("Camera");
            m.Cam.AddComponent<Camera>();
            m.Star = Engine.Prefab(Sprite("Star", null));
            m.RcrdV = rowPrefab;
            m.SP = Obj("Sky");
            m.Cnv = Obj("Table", canvas);
            m.Dialog = DialogPanel(canvas);
            m.Click = m.Music = Clip();
        });
        // The Home button is bound only after the LevelManager component exists.
        Press("Home", canvas, manager.ToHome);
    }
}
