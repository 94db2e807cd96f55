/*
 * Drives the game's scenes through World's helpers, where Do takes commands such as wait, click,
 * drag and type, then checks the text Screen() returns, live objects found with Get, MemoryCard's
 * fields with the prefs file they are saved to, and the posts Posts() returns. Waits between
 * checks are timed to fall at set moments of animations and delays, so changing a duration in the
 * game means changing the waits here.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

/// <summary>One test a job of shared/jobs.md, each played through the start's scenes.</summary>
public class JobTests
{
    [Fact]
    public void LaunchPulsesTheLogoThenOpensTheHeroPanel()
    {
        Launch(NewPet());
        Assert.DoesNotContain("[Eng]", Screen());
        Do("wait 1");
        // One second in, the logo is expected at full alpha (0.95 to 1) and one second later faded
        // out (0 to 0.05); the hero panel must still be absent at 2 s and present at 4.5 s.
        Assert.InRange(Get<Logo>().Zenberix.GetComponent<Image>().color.a, 0.95f, 1f);
        Do("wait 1");
        Assert.InRange(Get<Logo>().Zenberix.GetComponent<Image>().color.a, 0f, 0.05f);
        Assert.DoesNotContain("HeroName", Screen());
        Do("wait 2.5");
        Assert.Contains("HeroName: Rex", Screen());
        Assert.Contains("[Road] Road", Screen());
    }

    [Fact]
    public void FirstLaunchChoosesTheLanguageThenOffersThePets()
    {
        Launch();
        Do("wait 4.5");
        Assert.Contains("[Rus]", Screen());
        // After choosing Russian, the story is expected in Russian a second later, and 3.5 s more
        // bring the pet menu with Russian buttons.
        Do("click Rus", "wait 1");
        Assert.Contains("Story: С древних времен", Screen());
        Do("wait 3.5");
        string menu = Screen();
        Assert.Contains("PetName: Панда", menu);
        Assert.Contains("[Select] Выбрать", menu);
        Assert.Contains("[Right] След.", menu);
    }

    [Fact]
    public void PetSelectionCreatesTheHero()
    {
        string save = Launch();
        // From the first pet, Right gives Owl, a leftward drag of 500 gives Fox and Left steps
        // back to Owl, so the hero is made with type 1, as typeH and the select post show.
        Do("wait 4.5", "click Eng", "wait 4.5", "click Right", "wait 1");
        Assert.Contains("PetName: Owl", Screen());
        Do("drag Carousel -500 0 0.5", "wait 1");
        Assert.Contains("PetName: Fox", Screen());
        Do("click Left", "wait 1", "type Name Rex", "click Select", "wait 0.1");
        Assert.Contains("HeroName: Rex", Screen());
        Assert.Contains("EnergyBar: 50%", Screen());
        // A new hero is expected at level 0 with no jewels, energy 50 of 100 and energyGSH 0.25;
        // the bar shows 50 of 100 as 50%.
        Assert.Equal((1, 0, 0, 50, 100, 0.25f), (MemoryCard.typeH, MemoryCard.levelH, MemoryCard.moneyH, MemoryCard.energyH, MemoryCard.energyMaxH, MemoryCard.energyGSH));
        // The PlayerPrefs stub keeps every value as a string, so even the integer typeH appears
        // quoted in the save file.
        Assert.Contains("\"typeH\":\"1\"", File.ReadAllText(save));
        string posts = Posts();
        Assert.Contains("action=select&lang=0&type=1&name=Rex", posts);
        Assert.Contains("action=create&name=Rex", posts);
    }

    [Fact]
    public void HeroPanelShowsTheHeroAndRegrowsEnergy()
    {
        Returning(() => { MemoryCard.SetMoney(7); MemoryCard.SetExp(3); });
        string panel = Screen();
        // The panel shows Level as levelH plus one: a new hero at level 0 reads Level: 1, and
        // after a mission that sets levelH to 1 it reads Level: 2.
        foreach (string line in new[] { "Level: 1", "Jewels: 7", "HeroName: Rex", "Star: 20%", "EnergyBar: 50%" })
        {
            Assert.Contains(line, panel);
        }
        // Putting energyTimeH back by 64 and waiting 4 s must raise energy from 50 to at least 66,
        // and the bar must follow the new value.
        MemoryCard.energyTimeH -= 64;
        Do("wait 4");
        Assert.True(MemoryCard.energyH >= 66);
        Assert.Contains("EnergyBar: " + MemoryCard.energyH + "%", Screen());
    }

    [Fact]
    public void CaressingThePetShowsAnEmotionAndSettles()
    {
        Returning();
        Hero pet = Get<Hero>();
        // Three drags across the owl count as a caress: emotion 0, its first fluid playing and
        // energyGSH doubled to 0.5; 4.5 s later emotion 4 and 0.25 again.
        Do("drag Owl 300 0 1", "drag Owl 300 0 1", "drag Owl 300 0 1", "wait 0.1");
        Assert.Equal(0, pet.curEmo);
        Assert.True(pet.Fluids[0].GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(0.5f, MemoryCard.energyGSH);
        Assert.Contains("action=caress&emo=0", Posts());
        Do("wait 4.5");
        Assert.Equal(4, pet.curEmo);
        Assert.Equal(0.25f, MemoryCard.energyGSH);
    }

    [Fact]
    public void RoadSpendsEnergyOrSaysThereIsTooLittle()
    {
        Returning();
        Do("click Road", "wait 0.5");
        Assert.NotNull(Get<_GameManager>());
        // A mission costs 15 energy here: the returning hero's 50 drops to 35, while with 5 the
        // Road click opens the dialog instead and no _GameManager is made.
        Assert.Equal(35, MemoryCard.energyH);
        Assert.Contains("action=start&mission=0", Posts());

        Returning(() => MemoryCard.SetEnergy(5));
        Do("click Road");
        Assert.Contains("DialogName: No enough energy", Screen());
        Do("click Ok");
        Assert.DoesNotContain("DialogName", Screen());
        Assert.Null(Get<_GameManager>());
    }

    [Fact]
    public void PlayingAMissionWalksThePathAndCountsJewels()
    {
        _GameManager gm = Mission();
        Assert.Contains("Energy0: 100%", Screen());
        Do("wait 0.3", "click LeftButton");
        Assert.Equal((-1, 9), (gm.Players[0].Sign, gm.Players[0].Energy));
        Do("click Help", "wait 3");
        // Holding Help for 3 s is expected to leave the first button at alpha 0.88; the string is
        // the stub's Color.ToString, which drops trailing zeros.
        Assert.Equal("RGBA(1, 1, 1, 0.88)", gm.ButtonsG[0].GetComponent<Image>().color.ToString());
        Do("click Help");
        PlayOut(40);
        Assert.True(global::Path.Progress > 0);
        Assert.True(gm.Players[0].Score > 0 && gm.Players[1].Score > 0);
        Assert.Contains("Jewels0: " + gm.Players[0].Score, Screen());
        Assert.True(gm.MusicS.pitch > 1 && Time.timeScale > 1);
    }

    [Fact]
    public void TipsPauseTheFirstPassUntilGotIt()
    {
        Mission(tips: true);
        Assert.Contains("TipText: Your pet with a companion", Screen());
        Assert.False(_GameManager.GameOn);
        Do("click GotIt", "wait 0.1");
        Assert.True(_GameManager.GameOn);
        Assert.DoesNotContain("TipText", Screen());
        Do("wait 8");
        Assert.Contains("TipText: Distribute the elements", Screen());
        Assert.False(_GameManager.GameOn);
    }

    [Fact]
    public void HelpShowsItsLabelsAndPausesTheGame()
    {
        Mission();
        Do("click Help", "wait 0.1");
        Assert.False(_GameManager.GameOn);
        Assert.Contains("PathHelp: PATH & EXPERIENCE", Screen());
        Assert.Contains("action=help", Posts());
        Do("click Help", "wait 0.1");
        Assert.True(_GameManager.GameOn);
        Assert.DoesNotContain("PathHelp", Screen());
    }

    [Fact]
    public void MissionEndReportsCreditsRecordsAndGoesHome()
    {
        _GameManager gm = Mission(tips: true, edit: () => MemoryCard.SetExp(14));
        PlayOut();
        Assert.Contains("Winner: THE WAY IS PASSED!!", Screen());
        Assert.DoesNotContain("[Feed]", Screen());
        Do("wait 3");
        int steps = global::Path.Players[0], jewels = gm.Players[0].Score;
        Assert.Contains("Experience: +" + steps, Screen());
        Assert.Contains("Jewels: +" + jewels, Screen());
        Assert.True(MemoryCard.Levels[0].Complete);
        Assert.False(MemoryCard.Levels[1].Block);
        // Finishing the first mission from level 0 with 14 experience is expected to raise levelH
        // to 1, and the jewels won become all the money, so money starts at 0 here.
        Assert.Equal((1, jewels), (MemoryCard.levelH, MemoryCard.moneyH));
        Assert.Contains($"action=finish&mission=0&result={_GameManager.GameResult}&exp={steps}&score={jewels}", Posts());
        Assert.Contains("\"LvlComp0\":\"1\"", File.ReadAllText(System.Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")));

        Do("click Feed", "type Feedback Lovely", "click Send", "wait 0.1");
        Assert.Contains("action=feedback&text=Lovely", Posts());
        Do("click Home", "wait 0.5");
        Assert.Contains("action=leave", Posts());
        Assert.Contains("DialogName: Congratulations!", Screen());
        Assert.Contains("Level: 2", Screen());
    }

    [Fact]
    public void TopTenShowsTheServersRowsAndGoesHome()
    {
        Returning();
        Do("click Top10", "wait 2");
        Assert.Contains("action=rating", Posts());
        Assert.Contains("Name: 1. Rex", Screen());
        LevelManager top = Get<LevelManager>();
        Assert.InRange(top.Cam.transform.localPosition.y, -59f, -1f);
        Assert.True(top.Stars[0].Model.GetComponent<SpriteRenderer>().color.a < 1);
        Do("click Home", "wait 0.5");
        Assert.Contains("[Road]", Screen());
    }

    [Fact]
    public void DayAndNightFollowTheClock()
    {
        Returning();
        // At 90 s the sun is expected near the top of its path (x within 20 of 0, y 1925 to 1930),
        // and by 181 s the logo scene is back, 4.5 s before the menu returns.
        Do("wait 90");
        BackAnim back = Get<BackAnim>();
        Assert.InRange(back.Sun.transform.localPosition.x, -20, 20);
        Assert.InRange(back.Sun.transform.localPosition.y, 1925, 1930);
        Assert.InRange(back.Parts[0].GetComponent<SpriteRenderer>().color.g, 0.85f, 0.87f);
        Do("wait 91");
        Assert.NotNull(Get<Logo>());
        Do("wait 4.5");
        Assert.Contains("[Road]", Screen());

        Mission();
        Do("wait 1");
        Assert.InRange(Get<BackAnim>().Back.transform.localEulerAngles.y, 9.9f, 10.1f);
    }

    [Fact]
    public void MenuLabelsAreDrawnWithTheirGradient()
    {
        Returning();
        Assert.Contains("Energy: Energy (top RGBA(1, 0.9, 0.3, 1), bottom RGBA(1, 0.5, 0.1, 1))", Screen());
        Text label = Get<_MenuManager>().heroInfo.transform.GetChild(3).GetComponent<Text>();
        label.text = "Energia";
        Do("wait 0.1");
        // Text rebuilds only at the end of a frame in which it was made dirty, so the wait is
        // needed; Energia's 7 characters give 4 vertices each, 28 in all.
        Assert.Equal(4 * 7, label.vertices.Length);
    }

    [Fact]
    public void SavedGameSurvivesARestart()
    {
        string save = NewPet("Rus");
        Launch(save);
        Do("wait 4.5", "click Road", "wait 1.5");
        PlayOut();
        Do("wait 3");
        int steps = global::Path.Players[0];
        Launch(save);
        Do("wait 4.5");
        Assert.Contains("HeroName: Rex", Screen());
        Assert.Contains("[Road] В путь", Screen());
        Assert.True(MemoryCard.Levels[0].Complete);
        Assert.Equal(steps, MemoryCard.Levels[0].RecordExp);
    }

    [Fact]
    public void JsonHelperWrapsArraysInItems()
    {
        string json = JsonHelper.ToJson(new[] { new Record { Name = "Rex", Level = "2", Score = "40" } });
        Assert.Equal("{\"Items\":[{\"Name\":\"Rex\",\"Level\":\"2\",\"Score\":\"40\"}]}", json);
        Record row = JsonHelper.FromJson<Record>(json)[0];
        Assert.Equal(("Rex", "2", "40"), (row.Name, row.Level, row.Score));
    }
}
