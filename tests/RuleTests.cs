/*
 * Checks the game's rules by building real game state through the World helpers, then calling game
 * methods and changing statics directly and asserting on what they leave behind. Each fact first
 * calls Mission, Launch or Returning, because the game keeps its state in shared statics and every
 * later Get, Do or Screen call reads what that launch set up. Several tests write straight into
 * live arrays such as the traffic stones so that each case starts from a known layout.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

/// <summary>The rules that the jobs rest on, each group called as the game calls it.</summary>
public class RuleTests
{
    [Fact]
    public void ABeatGoesToTheLonePickOrInADisputeToTheSideWithMoreEnergy()
    {
        // Mission marks level 0 complete, so no tips interrupt the beats.
        _GameManager gm = Mission();
        Player me = gm.Players[0], mate = gm.Players[1];
        // This is the live stone grid, so the writes below change what Result_Update sees.
        int[,] stones = Get<Traffic>().GetStones();
        // picks, energies; then the step, the slot the stone lands in, each side's jewels and multiplier
        var beats = new[]
        {
            (-1, 1, 5, 3, 0, 7, 2, 0, 8, 8),
            (-1, 1, 3, 5, 1, 8, 0, 2, 8, 8),
            (-1, 1, 4, 4, 3, 2, 0, 0, 8, 8),
            (1, 1, 4, 4, 2, 8, 2, 2, 8, 8),
            (-1, 0, 4, 4, 4, 7, 2, 0, 8, 7),
            (0, 1, 4, 4, 5, 8, 0, 2, 7, 8),
            (0, 0, 4, 4, 6, 2, 0, 0, 7, 7),
        };
        foreach (var (sign1, sign2, energy1, energy2, step, slot, score1, score2, mult1, mult2) in beats)
        {
            me.Energy = energy1;
            mate.Energy = energy2;
            me.Score = mate.Score = 0;
            me.Mult = mate.Mult = 8;
            stones[1, 0] = 3;
            stones[slot, 0] = -1;
            Assert.Equal(step, gm.Result_Update(sign1, sign2));
            Assert.Equal((3, -1), (stones[slot, 0], stones[1, 0]));
            Assert.Equal((score1, score2, mult1, mult2), (me.Score, mate.Score, me.Mult, mate.Mult));
            // Only step 2, where both sides made the same pick, resets both energies to 5.
            Assert.Equal(step == 2 ? (5, 5) : (energy1, energy2), (me.Energy, mate.Energy));
        }
        // Row seven drops both multipliers from 8 to 7, but starting at 5 the same double no-pick
        // leaves them at 5 and the scores at 0.
        me.Mult = mate.Mult = 5;
        gm.Result_Update(0, 0);
        gm.GetPath(0);
        Assert.Equal((5, 5, 0, 0), (me.Mult, mate.Mult, me.Score, mate.Score));
    }

    [Fact]
    public void BanksMoveThePathShakeTheCameraAndEndTheWay()
    {
        _GameManager gm = Mission();
        // With GameOn false, GetPath(10) leaves the path at (0, 0) and GetPath(-1) moves it to (2,
        // 0), which this test uses to check the camera.
        _GameManager.GameOn = false;
        int[] path = global::Path.Players;
        gm.GetPath(10);
        Assert.Equal((0, 0), (path[0], path[1]));
        gm.GetPath(-1);
        Assert.Equal((2, 0), (path[0], path[1]));
        Do("wait 0.1");
        // The camera is still offset 0.1 s after the bank and is back at (0, 0, -800) by 0.6 s.
        Vector3 cam = gm.Cam.transform.localPosition;
        Assert.NotEqual((0f, 0f), (cam.x, cam.y));
        Do("wait 0.5");
        cam = gm.Cam.transform.localPosition;
        Assert.Equal((0f, 0f, -800f), (cam.x, cam.y, cam.z));
        _GameManager.GameOn = true;
        // From (2, 0), these two calls leave the path at (3, 3), and five more banks end the
        // mission with GameResult 1.
        gm.GetPath(1);
        gm.GetPath(0);
        Assert.Equal((3, 3), (path[0], path[1]));
        for (int i = 0; i < 5; i++) gm.GetPath(-1);
        Assert.Equal(1, _GameManager.GameResult);
        Assert.Equal("THE WAY IS PASSED!!", gm.WinnerText.GetComponent<Text>().text);
    }

    [Fact]
    public void PathStopsFillingAtItsRange()
    {
        Mission();
        Path path = Get<Path>();
        // Seven calls take the pet to 14; the eighth asks for 2 on the companion side, but only 1
        // is added, Progress reads 15 and the call returns false.
        for (int i = 0; i < 7; i++) Assert.True(path.SetProgress(2, 0));
        Assert.False(path.SetProgress(2, 1));
        Assert.Equal((14, 1, 15), (global::Path.Players[0], global::Path.Players[1], global::Path.Progress));
        // The green channel is compared to 2 decimal places: the pet's last step reads 0.84 and
        // the companion's step reads 0.4.
        Assert.Equal(0.84f, path.Steps[13].GetComponent<Image>().color.g, 2);
        Assert.Equal(0.4f, path.Steps[14].GetComponent<Image>().color.g, 2);
    }

    [Fact]
    public void TrafficBanksStonesAndEmptiesThreeInARow()
    {
        Mission();
        Traffic traffic = Get<Traffic>();
        int[,] stones = traffic.GetStones();
        // All eleven slots are cleared, so AddStone's stone at slot 0 is the only one.
        for (int i = 0; i < 11; i++) stones[i, 0] = -1;
        traffic.AddStone();
        int element = stones[0, 0];
        // Move(10) shifts the stone from slot 0 to 1, Move(-1) sends it from slot 1 to slot 7, and
        // Move(1) leaves slot 8 empty because slot 1 is now empty.
        traffic.Move(10);
        Assert.Equal((-1, element), (stones[0, 0], stones[1, 0]));
        traffic.Move(-1);
        Assert.Equal(element, stones[7, 0]);
        traffic.Move(1);
        Assert.Equal(-1, stones[8, 0]);
        // After the four Move(0) calls, slots 2 to 4 hold 1, 1, 1.
        foreach (int e in new[] { 2, 1, 1, 1 })
        {
            stones[1, 0] = e;
            traffic.Move(0);
        }
        Assert.Equal((1, 1, 1), (stones[2, 0], stones[3, 0], stones[4, 0]));
        Assert.True(traffic.Slots[4].activeSelf);
        // The first check returns 0, empties slots 2 to 4 and hides slot 4's object; with no row
        // left, the second check returns 10.
        Assert.Equal(0, traffic.check3InRow());
        Assert.Equal((-1, -1, -1), (stones[2, 0], stones[3, 0], stones[4, 0]));
        Assert.False(traffic.Slots[4].activeSelf);
        Assert.Equal(10, traffic.check3InRow());
    }

    [Fact]
    public void PicksAreRefusedEarlyLateTwiceOrWithoutEnergy()
    {
        _GameManager gm = Mission();
        Player me = gm.Players[0], mate = gm.Players[1];
        Buttons left = gm.ButtonsG[0].GetComponent<Buttons>();
        // Round 4 is too early and round 7 too late: Click returns false and each refusal adds one
        // to Miss.
        _GameManager.RoundCounter = 4;
        Assert.False(me.Click(-1));
        Assert.Equal(1, _GameManager.Miss);
        Do("wait 0.02");
        Assert.Contains("Miss: Early", Screen());
        _GameManager.RoundCounter = 7;
        Assert.False(me.Click(-1));
        Assert.Equal(2, _GameManager.Miss);
        _GameManager.RoundCounter = 5;
        me.Down = mate.Down = true;
        me.Energy = 0;
        Assert.False(me.Click(-1));
        Assert.Equal(3, _GameManager.Miss);
        _GameManager.Miss = 0;
        me.Energy = 5;
        // Once the button is untapped, the pick is taken at round 5: energy goes from 5 to 4 and
        // Selected is 0; a second pick is refused.
        left.Untap();
        Assert.True(me.Click(-1));
        Assert.Equal((-1, 4, 0), (me.Sign, me.Energy, left.Selected));
        Assert.False(me.Click(1));
        mate.Energy = 0;
        Assert.False(mate.Click(-1));
        // The mate's refusal for lack of energy is not counted in Miss.
        Assert.Equal(0, _GameManager.Miss);
    }

    [Fact]
    public void EachTipSwitchesOnItsRuleAndTipsSixAndSevenDemonstrate()
    {
        _GameManager gm = Mission(tips: true);
        for (int tip = 0; tip < 10; tip++)
        {
            Assert.Equal((tip, true), (Training.CurTip, Training.BigTip));
            // Metres turn on at tip 4, score and AI at tip 8, and the multiplier at tip 9.
            Assert.Equal((tip >= 4, tip >= 8, tip >= 8, tip >= 9), (Training.MetresOn, Training.ScoreOn, Training.AI, Training.MultOn));
            Do("click GotIt", "wait 0.6", "click LeftButton");
            // In tips 6 and 7 the companion picks by itself, first -1 and then 1.
            if (tip == 6) Assert.Equal(-1, gm.Players[1].Sign);
            if (tip == 7) Assert.Equal(1, gm.Players[1].Sign);
            // From the second tip on, Got it! comes in the frame after the tip appears.
            for (int frame = 0; frame < 600 && !Training.BigTip; frame++) Do("wait 0.01");
        }
        Assert.False(Training.BigTip);
    }

    [Fact]
    public void MissionsPassOnTheirOutcomesUnlockTheNextAndKeepRecords()
    {
        Launch();
        Level first = MemoryCard.Levels[0], second = MemoryCard.Levels[1];
        Assert.False(first.CheckComplete(2, 10, 10));
        Assert.True(second.Block);
        Assert.True(first.CheckComplete(3, 5, 3));
        // The records read 10 and 10, the values from the refused call, not the 5 and 3 from the
        // call that passed.
        Assert.Equal((true, false, 10, 10), (first.Complete, second.Block, first.RecordExp, first.RecordDmd));
        var demanding = new Level(2, 10, 60, 5, 4, new[] { 1 });
        // Outcome 1 fails when either value is below 5 or 4 and passes at exactly 5 and 4.
        Assert.False(demanding.CheckComplete(1, 4, 9));
        Assert.False(demanding.CheckComplete(1, 9, 3));
        Assert.True(demanding.CheckComplete(1, 5, 4));
        // Mission 5 passes even with all zeros.
        Assert.True(MemoryCard.Levels[5].CheckComplete(0, 0, 0));
    }

    [Fact]
    public void HeroGainsOneLevelAtATimeEnergyIsCappedAndGrowthCarriesOver()
    {
        Launch();
        MemoryCard.SetLevel(0);
        MemoryCard.SetExp(0);
        MemoryCard.SetExp(40, true);
        // Going from level 0, adding 40 gives level 1 with 25 left over; the next call gives level
        // 2 with 5 left, so each call gains at most one level.
        Assert.Equal((1, 25, 1), (MemoryCard.levelH, MemoryCard.expH, _MenuManager.LevelUp));
        MemoryCard.SetExp(0, true);
        Assert.Equal((2, 5), (MemoryCard.levelH, MemoryCard.expH));

        MemoryCard.SetEnergyMax(100);
        // Energy is capped at the maximum both when set directly and when added: 90 plus 30 gives
        // 100.
        MemoryCard.SetEnergy(120);
        Assert.Equal(100, MemoryCard.energyH);
        MemoryCard.SetEnergy(90);
        MemoryCard.SetEnergy(30, true);
        Assert.Equal(100, MemoryCard.energyH);

        MemoryCard.SetEnergy(0);
        MemoryCard.SetEnergyGSH(0.2f);
        MemoryCard.tempEG = 0;
        foreach (int expected in new[] { 6, 12, 19 })
        {
            MemoryCard.EnergyGrow();
            // Moving the growth time back 32 at 0.2 gives 6.4 and keeps the fraction: 12.8 gives
            // 12 and 19.2 gives 19.
            MemoryCard.energyTimeH -= 32;
            MemoryCard.EnergyGrow();
            Assert.Equal(expected, MemoryCard.energyH);
        }
    }

    [Fact]
    public void ReportCreditsAPassedWayAndNothingAtSunset()
    {
        _GameManager gm = Mission();
        Report report = gm.FeedBack.GetComponent<Report>();
        MemoryCard.SetExp(0);
        MemoryCard.SetMoney(0);
        // Result 1 credits 6 experience and 20 money, stores them as the level's records and posts
        // the finish.
        report.ShowScore(20, 30, 6, 4, 1);
        Do("wait 0.1");
        Assert.Equal((6, 20, 6, 20), (MemoryCard.expH, MemoryCard.moneyH, MemoryCard.Levels[0].RecordExp, MemoryCard.Levels[0].RecordDmd));
        Assert.Contains("action=finish&mission=0&result=1&exp=6&score=20", Posts());
        // Result 2 credits nothing and posts zeros.
        report.ShowScore(20, 30, 6, 4, 2);
        Do("wait 0.1");
        Assert.Equal((6, 20), (MemoryCard.expH, MemoryCard.moneyH));
        Assert.Contains("Experience: +0", Screen());
        Assert.Contains("action=finish&mission=0&result=2&exp=0&score=0", Posts());
        // Clicking Send here posts no feedback, and Skip removes the Send button.
        Do("click Feed", "click Send", "wait 0.1");
        Assert.DoesNotContain("feedback", Posts());
        Do("click Skip");
        Assert.DoesNotContain("[Send]", Screen());
    }

    [Fact]
    public void DialogCentresALoneButtonAndSpreadsTwo()
    {
        Returning();
        Dialog dialog = Get<_MenuManager>().Dialog.GetComponent<Dialog>();
        dialog.Show(1);
        // A lone OK button is centred at x 0.
        Assert.Equal((true, false, 0f), (dialog.DOK.activeSelf, dialog.DNO.activeSelf, dialog.DOK.transform.localPosition.x));
        // The text is saved so the finally block can restore it.
        string no = Local.Dialogs[0, 0, 3];
        try
        {
            Local.Dialogs[0, 0, 3] = "No";
            dialog.Show(0);
            // With a No text, the two buttons spread to x 200 and x -200.
            Assert.Equal((200f, -200f), (dialog.DOK.transform.localPosition.x, dialog.DNO.transform.localPosition.x));
            // An empty OK text hides OK and centres No.
            Local.Dialogs[0, 0, 2] = string.Empty;
            dialog.Show(0);
            Assert.Equal((false, true, 0f), (dialog.DOK.activeSelf, dialog.DNO.activeSelf, dialog.DNO.transform.localPosition.x));
        }
        finally
        {
            Local.Dialogs[0, 0, 2] = "Ok";
            Local.Dialogs[0, 0, 3] = no;
        }
    }

    [Fact]
    public void TopTenHasNoRowsWhenTheServerIsAbsent()
    {
        // Offline, the proxy points at a port with no listener, so after 2 s the records stay
        // null, no rows are shown and the Home button remains.
        Returning(online: false);
        Do("click Top10", "wait 2");
        Assert.Null(MemoryCard.Records);
        Assert.DoesNotContain("Name: 1.", Screen());
        Assert.Contains("[Home]", Screen());
    }
}
