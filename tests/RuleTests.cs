/*
 * Tests scoring, the new-best effect, revives, trap spawning, the spin wheel, mission unlocks, the
 * level field, interstitials, settings and native SDK replies by driving a game scene and checking
 * score, saved data and shown UI. Each test starts a run or the menu, feeds taps, contacts,
 * presses and elapsed time, then asserts on the state that results.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void Points_RimSpoilsTheSwish_MoreThanOneHopIsNotPerfect()
    {
        Play();
        Contact("rim");
        Contact("basket");
        // A basket after touching the rim scores 2 and shows no swish.
        Assert.Equal(2, Stage.Score);
        Assert.False(Shown("Swish"));

        Tap();
        Tap();
        Contact("basket");
        // After two taps, a clean basket raises the score from 2 to 4 and does show the swish.
        Assert.Equal(2 + 2, Stage.Score);
        Assert.True(Shown("Swish"));
    }

    [Fact]
    public void NewBest_NeverWithoutABest_OnlyOnceARun()
    {
        Play();
        Contact("basket");
        Assert.False(Effect(Stage, "HighScore").isPlaying);
        Die();
        Run(5f);
        // One basket in the first run leaves a saved best of 4, so the next run has a best to
        // beat.
        Assert.Equal(4, Data.BestScore);

        Press("Replay");
        Contact("basket");
        // A score of 4 only ties the best, so the effect stays off; the second basket passes it.
        Assert.False(Effect(Stage, "HighScore").isPlaying);
        Contact("basket");
        Assert.True(Effect(Stage, "HighScore").isPlaying);
        Assert.True(Shown("NewBest"));
        Effect(Stage, "HighScore").Stop();
        // The effect was stopped and is not started again by a later basket in the same run, so it
        // plays once per run.
        Contact("basket");
        Assert.False(Effect(Stage, "HighScore").isPlaying);
    }

    [Fact]
    public void Revive_NotBeforeABasket_FirstAfterOne_SecondOnlyWithinTenOfTheBest_NeverAThird()
    {
        Play();
        Die();
        // A death with no basket yet goes straight to game over, with no revive offered.
        Assert.True(Shown("UIGameOver"));

        Press("Replay");
        for (int i = 0; i < 5; i++) Contact("basket");
        Die();
        Run(5f);
        // Five baskets make a best of 40, which sets the bar for the second revive below.
        Assert.Equal(40, Data.BestScore);

        Press("Replay");
        Contact("basket");
        Die();
        Press("Revive");
        Tap();
        for (int i = 0; i < 4; i++) Contact("basket");
        // One basket before the revive plus four after it give 32, which is 8 below the best of
        // 40, so a second revive is still offered, as the last one.
        Assert.Equal(32, Stage.Score);
        Die();
        Assert.True(Shown("RevivalOption"));
        Assert.True(Shown("LastChance"));
        Assert.False(Shown("Continue"));

        Press("Revive");
        Tap();
        Contact("basket");
        Die();
        // After two revives the next death always ends the game.
        Assert.True(Shown("UIGameOver"));
    }

    [Fact]
    public void RevivalCountdownEndsTheGame_SkipEndsItAtOnce()
    {
        Play();
        Contact("basket");
        Die();
        Run(4.5f);
        // At 4.5 seconds the revive offer is still up; half a second more ends the countdown and
        // shows game over.
        Assert.True(Shown("RevivalOption"));
        Run(0.5f);
        Assert.True(Shown("UIGameOver"));
        Assert.False(Shown("RevivalOption"));

        Press("Replay");
        Contact("basket");
        Die();
        Run(2f);
        Press("Skip");
        Assert.True(Shown("UIGameOver"));
        Assert.False(Shown("RevivalOption"));
        // Both runs, one timed out and one skipped, count as played games.
        Assert.Equal(2, Stats.GamePlayCount);
    }

    [Fact]
    public void TrapIds_FollowTheLevelsPassed_AndNeverRepeatTheLastOne()
    {
        Play();
        // Each tuple is (levels passed, lowest allowed trap id, highest allowed trap id); the
        // lowest id rises only in the last two bands.
        var bands = new[] { (0, 0, 16), (6, 0, 23), (11, 0, 56), (21, 0, 76), (31, 10, 96), (60, 57, 96) };
        foreach (var (levels, min, max) in bands)
        {
            Stage.LevelsPassed = levels;
            var ids = new List<int>();
            for (int i = 0; i < 40; i++)
            {
                Stage.SpawnTrapGroup(-1000);
                Run(0.05f);
                // The id is read from the spawned clone's name, for example "TrapGroup12(Clone)"
                // gives 12.
                ids.Add(int.Parse(Groups().Last().name.Replace("TrapGroup", "").Replace("(Clone)", "")));
            }
            Assert.All(ids, id => Assert.InRange(id, min, max));
            // Zip pairs each id with the one before it, so every consecutive pair must differ.
            Assert.All(ids.Skip(1).Zip(ids, (id, last) => id != last), differs => Assert.True(differs));
        }
    }

    [Fact]
    public void SpinWheel_OffersOneUnownedSpinBallAtMost_AndStarsFromItsTable()
    {
        Start();
        foreach (int id in new[] { 20, 21 })
        {
            Data.BallIDs.Add(id);
            // Balls 20 and 21 are owned, which leaves 22 as the only ball the wheel may offer.
            AssetController.Instance.UnlockBall(id);
        }
        var stars = new[] { 5, 10, 15, 25, 35, 45, 50, 60, 75, 80 };
        for (int i = 0; i < 30; i++)
        {
            Scene.UI.ShowSpinUI();
            SpinItemData[] wheel = Enumerable.Range(0, 4).Select(n => Scene.Find(Scene.UIRoot, "Item" + n).GetComponent<SpinItem>().Data).ToArray();
            // An ID of -1 marks a star slot; a wheel of four items holds no more than one ball
            // slot.
            Assert.InRange(wheel.Count(d => d.ID != -1), 0, 1);
            Assert.All(wheel.Where(d => d.ID != -1), d => Assert.Equal(22, d.ID));
            Assert.All(wheel.Where(d => d.ID == -1), d => Assert.Contains(d.Value, stars));
            Scene.UI.HideSpinUI();
        }
    }

    [Fact]
    public void MissionBalls_UnlockAtTheirThresholds_AreShownOneAfterAnother_ProgressNeverGoesBack()
    {
        Play();
        Die();
        // Each counter is set one short of its mission threshold, so this run crosses all of them
        // together.
        Stats.GamePlayCount = 49;
        Stats.SwishCount = 49;
        Stats.ContinueCount = 19;
        Stats.TotalScore = 4900;

        Press("Replay");
        Contact("basket");
        Die();
        Press("Revive");
        Tap();
        for (int i = 0; i < 9; i++) Contact("basket");
        Die();

        // Five balls are added after ball 0, in unlock order.
        Assert.Equal(new[] { 0, 23, 26, 15, 25, 12 }, Data.BallIDs);
        foreach (string desc in new[] { "Play 50 games", "Make 50 swishes", "Revive 20 times", "Score 100 in one game", "Score 5000 in all" })
        {
            // The unlock dialogs appear one at a time in this order, each closed before the next.
            Assert.Equal(desc, TextOf("Content"));
            Press("UnlockClose");
        }
        Assert.False(Shown("UIUnlock"));

        AssetController.Instance.UpdateBallUC(24, 3);
        AssetController.Instance.UpdateBallUC(24, 1);
        Assert.Equal(3, AssetController.Instance.ListBallData[24].UCCurrent);
        // Updating to 1 after 3 leaves both the ball data and the saved progress at 3.
        Assert.Equal(3, Data.BUCProgress[24]);
    }

    [Fact]
    public void LevelField_ClampsTypedLevels_PlusAndMinusWrapAround()
    {
        Start();
        Press("LevelMinus");
        // Minus at level 1 wraps to 97, and plus at 97 wraps back to 1.
        Assert.Equal("97", Scene.LevelField.text);
        Press("LevelPlus");
        Assert.Equal("1", Scene.LevelField.text);
        Scene.TypeLevel("500");
        Run(0.2f);
        // Typed values above 97 clamp to 97, and values below 1 clamp to 1.
        Assert.Equal("97", Scene.LevelField.text);
        Scene.TypeLevel("-3");
        Run(0.2f);
        Assert.Equal("1", Scene.LevelField.text);
        Scene.TypeLevel("5");
        Run(0.2f);
        // Typing level 5 sets the starting trap to 4, one below the shown level.
        Assert.Equal(4, Stage.StartTrap);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Interstitial_NoneWithNoAds_NextOneOnlyAfterTheCooldown()
    {
        Play();
        // 31 seconds of play puts the run past the interstitial cooldown before the first pause.
        Run(31f);
        Stats.NoAds = true;
        Press("Pause");
        Assert.Equal(0, Count("Interstitial shown"));
        Press("Resume");

        Stats.NoAds = false;
        Press("Pause");
        Assert.Equal(1, Count("Interstitial shown"));
        Press("Resume");
        Run(10f);
        Press("Pause");
        // Ten seconds after the first interstitial is too soon for another one.
        Assert.Equal(1, Count("Interstitial shown"));
    }

    [Fact]
    public void VibrationSwitchedOnBuzzes_SoundOffSilencesEverySound()
    {
        Start();
        Press("Settings");
        Press("VibrationToggle");
        int buzzes = Handheld.VibrateCount;
        Press("VibrationToggle");
        // The second toggle press buzzes once, so switching vibration back on is confirmed by a
        // vibration.
        Assert.Equal(buzzes + 1, Handheld.VibrateCount);

        Press("SoundToggle");
        Press("SettingsBack");
        AudioSource audio = GameObject.Find("SoundController").GetComponent<AudioSource>();
        // Clearing the clip means any sound played during the tap would leave it non-null.
        audio.clip = null;
        Press("Play");
        Tap();
        Assert.Null(audio.clip);
    }

    [Fact]
    public void NativeReplies_VideoNeedsAResultOfOne_GiftFallsBackOnMissingKeys_BadJsonIsDropped()
    {
        Start();
        var statuses = new List<CallBackStatus>();
        var gifts = new List<(int, string, string)>();
        HYXSDKInterface.Instance.OnVideoCallBack = status => statuses.Add(status);
        HYXSDKInterface.Instance.OnGetGiftInfo = (number, msg, type) => gifts.Add((number, msg, type));
        HYXSDKCallback callback = GameObject.Find("(hyxsdk_callback)").GetComponent<HYXSDKCallback>();

        callback.OnPlayVideoSuc("{\"videoResult\":1}");
        callback.OnPlayVideoSuc("{\"videoResult\":0}");
        callback.OnPlayVideoSuc("{}");
        callback.OnPlayVideoSuc("not json");
        // Only a videoResult of 1 succeeds; a 0, a missing key and text that is not JSON all
        // report failure.
        Assert.Equal(new[] { CallBackStatus.SUCCEED, CallBackStatus.FAILURE, CallBackStatus.FAILURE, CallBackStatus.FAILURE }, statuses);

        callback.OnGetGiftInfo("{\"propNumber\":5,\"msg\":\"ok\",\"propType\":\"star\"}");
        callback.OnGetGiftInfo("{}");
        callback.OnGetGiftInfo("not json");
        HYXSDKInterface.Instance.ExchangeGift("ABC");
        Run(0.1f);
        // An empty object falls back to 0 and empty strings, the bad JSON adds no entry, and the
        // exchange for code "ABC" reports that no gift was found.
        Assert.Equal(new[] { (5, "ok", "star"), (0, "", ""), (0, "No gift found for code ABC", "") }, gifts);
    }
}
