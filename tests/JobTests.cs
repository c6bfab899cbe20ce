/*
 * Runs each main job of the game through GameTest's helpers. Every fact starts the app on a fresh
 * data folder and drives it with presses, taps, keys and reported contacts. It lets simulated time
 * pass with Run, then checks screens, player state, saved data, logs and effects. Several facts
 * call Restart to prove that what was saved survives a new launch on the same folder, and some end
 * by asserting that no exception was logged. The host is one shared scene, so the facts rely on
 * the assembly-wide setting that runs them one at a time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test a job of the game, each played from the start as the program joins it.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void Launch_LoadsSettingsAndProgress_StartsAdsAndAnalytics_ShowsHome()
    {
        // The sound setting is written before Start so that launch has to read it back; vibration,
        // never written, is expected at its default of on.
        PlayerPrefs.SetInt("IsSoundOn", 0);
        Start(tutorialDone: false);

        Assert.Equal(ScreenID.UIHome, Scene.UI.CurrentScreenID);
        Assert.True(Shown("UIHome"));
        Assert.False(GlobalManager.IsSoundOn);
        Assert.True(GlobalManager.IsVibrationOn);
        // A fresh save owns only ball 0, and BUCProgress holds one entry per ball in the asset
        // list.
        Assert.Equal(new List<int> { 0 }, Data.BallIDs);
        Assert.Equal(AssetController.Instance.ListBallData.Count, Data.BUCProgress.Count);
        Assert.True(AssetController.Instance.ListBallData[0].IsUnlocked);
        Assert.Contains("[NativeAdSdk] login", Logs);
        Assert.True(GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded());
        Assert.True(Facebook.Unity.FB.IsInitialized);
        // Exactly one start log is expected, so a launch must not start the tracker twice.
        Assert.Equal(1, Count("AppsFlyer started"));
        Assert.Equal("TrapGroup-3(Clone)", Groups().First().name);
        Assert.Empty(Exceptions);

        // A script that reads ServiceControl.Instance before its Start does not make it quit.
        Host.Reset();
        // The scene is cleared first, so this hand-built ServiceControl is the only one.
        ServiceControl services = new GameObject("ServiceControl").AddComponent<ServiceControl>();
        Assert.Same(services, ServiceControl.Instance);
        // Running the host lets its Start run. Unity's overloaded != null is false for a destroyed
        // object, so the object must still exist afterwards, and a second tracker start is counted
        // on top of the first launch's.
        Host.Run(0.1f);
        Assert.True(services != null);
        Assert.Equal(2, Count("AppsFlyer started"));
    }

    [Fact]
    public void Play_StartsTheRun_CameraFollowsTheBall_StageSpawnsAndRecyclesGroupsAndBlocks()
    {
        Play();
        Assert.Equal(ScreenID.UIGame, Scene.UI.CurrentScreenID);
        Assert.Equal(PlayerState.Active, Player.State);
        Assert.Equal(1, Stats.GamePlayCount);

        Run(6f);
        float ballY = Player.transform.position.y;
        Assert.True(ballY < -50);
        Assert.InRange(Camera.main.transform.position.y, ballY - 0.5f, ballY + 0.5f);
        List<TrapGroup> groups = Groups().ToList();
        // Ten groups stay active however far the ball falls, so the stage reuses groups rather
        // than adding more. The lowest must already lie more than half a screen below the ball.
        Assert.Equal(10, groups.Count);
        Assert.True(groups.Min(g => g.GetY()) < ballY - GlobalManager.ScreenSize.y / 2);
        int blocks = Enumerable.Range(0, Stage.transform.childCount).Select(Stage.transform.GetChild)
            .Count(t => t.gameObject.activeSelf && t.GetComponent<BgBlock>() != null);
        Assert.Equal(20, blocks);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Tap_HopsToAlternateSides_KeysShowFireSmokeOrNothing()
    {
        Play();
        Tap();
        // The first tap sets the velocity to (0.2, 1); the second mirrors x to -0.2, so hops
        // alternate sides.
        Assert.Equal(0.2f, Player.rigid2D.velocity.x, 3);
        Assert.Equal(1f, Player.rigid2D.velocity.y, 3);
        Tap();
        Assert.Equal(-0.2f, Player.rigid2D.velocity.x, 3);

        // A shows fire and not smoke, S swaps to smoke and stops fire, and D stops smoke.
        Scene.Key(KeyCode.A);
        Assert.True(Effect(Player, "Fire").isPlaying);
        Assert.False(Effect(Player, "Smoke").isPlaying);
        Scene.Key(KeyCode.S);
        Assert.True(Effect(Player, "Smoke").isPlaying);
        Assert.False(Effect(Player, "Fire").isPlaying);
        Scene.Key(KeyCode.D);
        Assert.False(Effect(Player, "Smoke").isPlaying);
    }

    [Fact]
    public void Basket_PopsAndScores_WithSwishAndPerfectBonusesAndStreakEffects()
    {
        Play();
        // The baskets on stage are counted first so the test can prove that scoring removes
        // exactly one.
        int baskets = Groups().Count(g => g.GetComponentInChildren<Basket>() != null);
        // A basket shown with both Swish and Perfect is worth 4.
        Contact("basket");
        Assert.Equal(4, Stage.Score);
        Assert.Equal("4", TextOf("Score"));
        Assert.True(Shown("Swish") && Shown("Perfect"));
        Assert.Equal(baskets - 1, Groups().Count(g => g.GetComponentInChildren<Basket>() != null));

        // Each basket in a row raises the streak: smoke after the second, fire after the third,
        // with points of 4, 6 and 8 for a total of 18.
        Contact("basket");
        Assert.True(Effect(Player, "Smoke").isPlaying);
        Contact("basket");
        Assert.True(Effect(Player, "Fire").isPlaying);
        Assert.Equal(4 + 6 + 8, Stage.Score);
    }

    [Fact]
    public void Tutorial_WalksItsThreeGroupsWithHints_RevivesOnDeath_EndsAfterThreeBaskets()
    {
        Start(tutorialDone: false);
        // The tutorial lays out groups 3, 2 and 1 in that order and puts the ball at the first
        // group's revive point.
        Assert.Equal(new[] { "TrapGroup-3(Clone)", "TrapGroup-2(Clone)", "TrapGroup-1(Clone)" }, Groups().Take(3).Select(g => g.name));
        Assert.Equal(Groups().First().GetRevivePoint().y, Player.transform.position.y, 3);
        Press("Play");
        Assert.True(Shown("TutHint0"));
        // After Play the tutorial holds the ball still and shows its first hint.
        Assert.Equal(0f, Player.rigid2D.velocity.magnitude);

        // Dying in the tutorial skips the revival offer and goes straight to waiting for a tap.
        Die();
        Assert.False(Shown("RevivalOption"));
        Assert.True(Shown("ReviveWait"));
        Tap();
        Assert.Equal(PlayerState.Active, Player.State);

        // Each basket moves the tutorial on; it is marked done only after the third, and the flag
        // is saved to PlayerPrefs.
        Contact("basket");
        Assert.False(Shown("TutHint0"));
        Contact("basket");
        Assert.False(GlobalManager.IsTutDone);
        Contact("basket");
        Assert.True(GlobalManager.IsTutDone);
        Assert.Equal(1, PlayerPrefs.GetInt("TutDone"));
    }

    [Fact]
    public void Star_AddsOneOnTheHud_AndIsSavedAtGameOver()
    {
        Play();
        // PickUp keeps scoring baskets until a star lies on the stage, so the score here varies,
        // but the star count starts from 0.
        PickUp("star");
        Assert.Equal(1, Data.Star);
        Assert.Equal("+1", TextOf("StarsGained"));
        Assert.Equal("1", TextOf("Stars"));

        // Five seconds after dying with no choice made, the game-over screen shows; Restart then
        // reads back the saved count of 1.
        Die();
        Run(5f);
        Assert.True(Shown("UIGameOver"));
        Restart();
        Assert.Equal(1, Data.Star);
    }

    [Fact]
    public void Items_ReverseFreezesFlipsAndRestoresGravity_LuckySpinFreezesUntilClosed()
    {
        Play();
        // Picking up reverse freezes time and holds the player in Wait with gravity already
        // flipped upward. About two seconds later time and play resume, and within seven more
        // seconds gravity points down again and the bar hides.
        PickUp("reverse");
        Run(0.3f);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Physics2D.gravity.y > 0);
        Assert.Equal(PlayerState.Wait, Player.State);
        Assert.True(Shown("ReverseGravityBar"));
        Run(2f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(PlayerState.Active, Player.State);
        Run(7f);
        Assert.True(Physics2D.gravity.y < 0);
        Assert.False(Shown("ReverseGravityBar"));

        // Lucky spin freezes time too; closing it restores timeScale 1, the active player and the
        // game screen.
        PickUp("luckyspin");
        Assert.True(Shown("UISpin"));
        Assert.Equal(0f, Time.timeScale);
        Press("SpinClose");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(PlayerState.Active, Player.State);
        Assert.Equal(ScreenID.UIGame, Scene.UI.CurrentScreenID);
    }

    [Fact]
    public void LuckySpin_SpinsForARewardAndAgainAfterAVideo_ThenClosesItselfAndPlayResumes()
    {
        Play();
        PickUp("luckyspin");
        Run(0.5f);
        // Counts are taken before each spin because the reward is either stars or a new ball, and
        // the check passes on either.
        int stars = Data.Star, owned = Data.BallIDs.Count;
        Press("Spin");
        Run(7f);
        Assert.True(Data.Star > stars || Data.BallIDs.Count > owned);
        stars = Data.Star;
        owned = Data.BallIDs.Count;

        Run(0.5f);
        // The second spin, reached through SpinAgain, also pays out, after which the spin screen
        // closes by itself and play resumes unfrozen.
        Press("SpinAgain");
        Run(8f);
        Assert.True(Data.Star > stars || Data.BallIDs.Count > owned);
        Assert.False(Shown("UISpin"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(PlayerState.Active, Player.State);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Death_OffersRevival_VideoReviveWaitsForATap_NextDeathAboveBestEndsTheGame()
    {
        Play();
        Contact("basket");
        // The basket first gives the run a score above 0 before this death.
        Die();
        // A second contact after death, here a lock, does not end the game.
        Contact("lock");
        Assert.False(Shown("UIGameOver"));
        Assert.True(Shown("RevivalOption"));
        Assert.True(Shown("Continue"));
        Assert.False(Shown("Skip"));
        // Continue is there at once, but Skip appears only after two seconds.
        Run(2f);
        Assert.True(Shown("Skip"));

        // Revive counts one revive and one continue, then waits for a tap before play resumes.
        Press("Revive");
        Assert.False(Shown("RevivalOption"));
        Assert.True(Shown("ReviveWait"));
        Assert.Equal(1, Player.RevivedTimes);
        Assert.Equal(1, Stats.ContinueCount);
        Tap();
        Assert.Equal(PlayerState.Active, Player.State);

        // With one revive already used, the next death shows game over with no offer.
        Contact("basket");
        Die();
        Assert.False(Shown("RevivalOption"));
        Assert.True(Shown("UIGameOver"));
    }

    [Fact]
    public void GameOver_SavesBestAndTotal_ShowsTheUnlockedBallToEquip_VideoAddsStars()
    {
        Play();
        // Nine baskets build the score that game over must save as best, as total and as the
        // progress of ball 12's mission.
        for (int i = 0; i < 9; i++) Contact("basket");
        int score = Stage.Score;
        Die();
        Run(5f);

        Assert.True(Shown("UIGameOver"));
        Assert.Equal(score, Data.BestScore);
        Assert.Equal(score, Stats.TotalScore);
        Assert.Equal(score, AssetController.Instance.ListBallData[12].UCCurrent);
        Assert.Equal("Score 100 in one game", TextOf("Content"));
        // Equip selects ball 25 and hides the unlock screen; the game-over video then leaves 25
        // stars.
        Press("Equip");
        Assert.Equal(25, Data.BallID);
        Assert.False(Shown("UIUnlock"));
        Press("GameOverVideo");
        Assert.Equal(25, Data.Star);

        // After Restart the selected ball, best score and total score are all read back from the
        // save.
        Restart();
        Assert.Equal(25, Data.BallID);
        Assert.Equal(score, Data.BestScore);
        Assert.Equal(score, Stats.TotalScore);
    }

    [Fact]
    public void Pause_FreezesAndResumes_AppPausePauses_InterstitialWaitsOutItsCooldown()
    {
        Play();
        // Pausing freezes time and the player, and shows no interstitial.
        Press("Pause");
        Assert.True(Shown("UIPause"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(PlayerState.Wait, Player.State);
        Assert.Equal(0, Count("Interstitial shown"));
        Press("Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(PlayerState.Active, Player.State);

        // After 30 seconds of play the cooldown has passed, so pausing the app shows the pause
        // screen and one interstitial. Resuming the app must not show a second one.
        Run(30f);
        Host.ApplicationPause(true);
        Run(0.1f);
        Assert.True(Shown("UIPause"));
        Assert.Equal(1, Count("Interstitial shown"));
        Host.ApplicationPause(false);
        Assert.Equal(1, Count("Interstitial shown"));
        Press("Resume");
        Assert.Equal(PlayerState.Active, Player.State);
    }

    [Fact]
    public void GameOver_ReplayStartsAnew_HomeGoesBack_LevelButtonsOnHome()
    {
        Play();
        // A death with score 0 goes straight to game over, with no revival offer.
        Die();
        Assert.True(Shown("UIGameOver"));
        // Replay starts a new game: the score is back to 0 and the play count reaches 2.
        Press("Replay");
        Assert.Equal(ScreenID.UIGame, Scene.UI.CurrentScreenID);
        Assert.Equal(PlayerState.Active, Player.State);
        Assert.Equal(0, Stage.Score);
        Assert.Equal(2, Stats.GamePlayCount);

        Die();
        // Home parks the player in Wait at y 0.
        Press("Home");
        Assert.True(Shown("UIHome"));
        Assert.Equal(PlayerState.Wait, Player.State);
        Assert.Equal(0f, Player.transform.position.y);
        // The level field steps up and down by one.
        Press("LevelPlus");
        Assert.Equal("2", Scene.LevelField.text);
        Press("LevelMinus");
        Assert.Equal("1", Scene.LevelField.text);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void Settings_SoundAndVibrationAreSavedAcrossARestart_NoAdsAndRestoreStayUnpaid()
    {
        Start();
        Press("Settings");
        // Each toggle turns its setting off from its default of on.
        Press("SoundToggle");
        Press("VibrationToggle");
        Assert.False(GlobalManager.IsSoundOn);
        Assert.False(GlobalManager.IsVibrationOn);
        // Purchases never complete here: no-ads stays off and its button stays shown.
        Press("SettingsNoAds");
        Press("Restore");
        Assert.False(Stats.NoAds);
        Assert.True(Shown("SettingsNoAds"));

        // After Restart both settings are read back as off, and the sound button shows the sprite
        // named off.
        Restart();
        Assert.False(GlobalManager.IsSoundOn);
        Assert.False(GlobalManager.IsVibrationOn);
        Press("Settings");
        Assert.Equal("off", Scene.Find(Scene.UIRoot, "SoundToggle").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void StarShop_VideoAddsTwentyFive_ShownOverTheOpenScreens_PurchasesStayUnpaid_BackRestoresTheScreen()
    {
        Start();
        Press("StarShop");
        // A video in the star shop adds 25 stars to an empty count and shows +25.
        Press("StarVideo");
        Assert.Equal(25, Data.Star);
        Assert.True(Shown("StarsGained"));
        Assert.Equal("+25", TextOf("StarsGained"));
        // Neither purchase button changes anything: stars stay 25, no-ads stays off, and the
        // no-ads offer is shown.
        Press("BuyStars");
        Press("StarShopNoAds");
        Assert.Equal(25, Data.Star);
        Assert.False(Stats.NoAds);
        Assert.True(Shown("NoAdsOffer"));
        // Back returns to the home screen the shop was opened over.
        Press("StarShopBack");
        Assert.Equal(ScreenID.UIHome, Scene.UI.CurrentScreenID);

        // Opened from the ball shop, the ball shop beneath shows the new count.
        Press("BallShop");
        // Ball1 cannot be afforded yet, so pressing it opens the star shop above the ball shop.
        Press("Ball1");
        Press("StarVideo");
        Press("StarShopBack");
        // After a second video, the ball shop's own star text underneath reads 50.
        Assert.Equal("50", Scene.Find(Scene.Find(Scene.UIRoot, "UIThemeCustomize"), "Stars").GetComponent<UnityEngine.UI.Text>().text);
        Press("BallShopBack");
        // Starting a game hides the +stars text left over from the shop.
        Press("Play");
        Assert.False(Shown("StarsGained"));

        Restart();
        Assert.Equal(50, Data.Star);
    }

    [Fact]
    public void BallShop_UnlocksByStarsAndVideos_ShowsMissions_SelectsAndGoesBack()
    {
        Start();
        Press("BallShop");
        Press("Ball1");
        Assert.True(Shown("UIStarShop"));
        // Four videos at 25 stars each make the 100 that Ball1 costs. Buying it leaves 0 stars and
        // selects ball 1.
        for (int i = 0; i < 4; i++) Press("StarVideo");
        Press("StarShopBack");
        Press("Ball1");
        Assert.Equal(0, Data.Star);
        Assert.Equal(1, Data.BallID);
        Assert.Equal("使用中", Scene.Find(Scene.Find(Scene.UIRoot, "Ball1"), "Label").GetComponent<UnityEngine.UI.Text>().text);

        // Ball4 needs no purchase here and is selected at once.
        Press("Ball4");
        Assert.Equal(4, Data.BallID);
        // Ball12 is a mission ball, so pressing it shows its progress, 0 of 5000, instead of
        // selecting it.
        Press("Ball12");
        Assert.Equal("0/5000", TextOf("Progress"));
        Press("MissionClose");
        // Ball0 is selected again before leaving, so after Restart the selection is 0 while ball 1
        // stays owned.
        Press("Ball0");
        Press("BallShopBack");
        Assert.Equal(ScreenID.UIHome, Scene.UI.CurrentScreenID);

        Restart();
        Assert.Equal(0, Data.BallID);
        Assert.Contains(1, Data.BallIDs);
        Assert.True(AssetController.Instance.ListBallData[4].IsUnlocked);
    }

    [Fact]
    public void Ads_BannerAndNativeVideoAndInterstitial_BackKeyTogglesTheExitPanel()
    {
        Start();
        ShowAds.Instance.showBanner();
        Assert.Equal(1, Count("Banner shown"));

        bool? watched = null;
        // ShowVideo reports back only when the host runs: watched stays null until Run, then
        // becomes true.
        AdsManager.Intance.ShowVideo(ok => watched = ok);
        Assert.Null(watched);
        Run(0.1f);
        Assert.True(watched);
        AdsManager.Intance.ShowIntertitial();
        Assert.Contains("[NativeAdSdk] showInters", Logs);

        // Escape opens the exit panel, and a second Escape removes it.
        Scene.Key(KeyCode.Escape);
        Assert.True(GameObject.Find("ExitPanel(Clone)") != null);
        Scene.Key(KeyCode.Escape);
        Assert.True(GameObject.Find("ExitPanel(Clone)") == null);
    }

    [Fact]
    public void Cameras_FollowShakeOnDeathStopAndResume_LightAndDark_OutOfView()
    {
        Play();
        Run(1f);
        Transform cam = Camera.main.transform;
        Assert.True(CameraController.Instance.transform.position.y < 0);
        // A trap contact shakes the camera off its z of -10, and 0.3 seconds later it is back.
        Contact("trap");
        Assert.NotEqual(-10f, cam.position.z);
        Run(0.3f);
        Assert.Equal(-10f, cam.position.z);

        Run(1f);
        // Home puts the camera back at y 0, with the player in view and the last group out of
        // view.
        Press("Home");
        Assert.Equal(0f, cam.position.y, 3);
        Assert.False(CinemachineCameraController.Instance.IsObjectOutOfView(Player.transform));
        Assert.True(CinemachineCameraController.Instance.IsObjectOutOfView(Groups().Last().transform));

        // DoLight fades the stage camera's background: after 0.3 seconds its red channel is 54/255
        // when light and 20/255 when dark, and the static background stays off.
        CinemachineCameraController.Instance.DoLight(true);
        Run(0.3f);
        Assert.Equal(54 / 255f, GlobalManager.Instance.StageCamera.backgroundColor.r, 3);
        CinemachineCameraController.Instance.DoLight(false);
        Run(0.3f);
        Assert.Equal(20 / 255f, GlobalManager.Instance.StageCamera.backgroundColor.r, 3);
        Assert.False(Scene.Find(cam, "StaticBg").gameObject.activeSelf);

        // The older camera left with no target stays quiet.
        CameraController.Instance.target = null;
        Run(0.1f);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void StagePieces_TweenAndRestartOnReuse_LockDoorsOpen_LimiterAndFollower()
    {
        Play();
        Run(1f);
        TrapGroup group = Groups().First();
        Transform spinner = Scene.Find(group.transform, "Spinner");
        Transform zoomer = Scene.Find(group.transform, "Zoomer");
        SpriteRenderer zoomBlock = Scene.Find(group.transform, "ZoomBlock").GetComponent<Block>().Avatar;
        SpriteRenderer door = Scene.Find(group.transform, "DoorLeft").GetComponent<SpriteRenderer>();
        // After a second of play the spinner has turned past 30 degrees, and both zoomers have
        // grown past 1.05. The lock door spans half the stage width plus 0.1.
        Assert.True(spinner.localEulerAngles.z > 30);
        Assert.True(zoomer.localScale.x > 1.05f);
        Assert.True(zoomBlock.size.x > 1.05f);
        Assert.Equal(GlobalManager.Instance.StageWidth / 2 + 0.1f, door.size.x, 3);

        // A piece still moving when its group is reused comes back to its start and stays there.
        Rigidbody2D swing = Scene.Find(group.transform, "Swing").GetComponent<Rigidbody2D>();
        Vector3 swingStart = swing.transform.localPosition;
        // The swing is given a speed just before SetUp to check that reuse stops it. 0.35 seconds
        // later it is still at its start, and the spinner and zoomer are back below their earlier
        // values.
        swing.velocity = new Vector2(3, 0);
        group.SetUp(0, false);
        Run(0.35f);
        Assert.True(spinner.localEulerAngles.z < 30);
        Assert.True(zoomer.localScale.x < 1.05f);
        Assert.Equal(swingStart, swing.transform.localPosition);

        // A basket opens the lock: the door's width falls to 0 within 0.2 seconds.
        Contact("basket");
        Run(0.2f);
        Assert.Equal(0f, door.size.x);

        // An angular speed of 1000 drops to 360 within a 0.05-second run, so the swing's spin is
        // capped at 360.
        swing.angularVelocity = 1000;
        Run(0.05f);
        Assert.Equal(360f, swing.angularVelocity);
        // The GravityWind piece follows the camera to within half a unit.
        Assert.InRange(Scene.Find(Stage.transform, "GravityWind").position.y - Camera.main.transform.position.y, -0.5f, 0.5f);

        // A group reused with no item or star leaves alone the ones it gave back, or that were picked
        // up, once another group has them.
        TrapGroup other = Groups().ElementAt(1);
        // This call leaves a reverse item in the group, and the next leaves a star there. The star
        // is then picked up through a trigger message before the other group is set up to take
        // both.
        group.SetUp(1, false);
        Run(0.2f);
        Transform item = Scene.Find(group.transform, "ItemReverse(Clone)");
        group.SetUp(0, true);
        Run(0.2f);
        Collider2D star = Scene.Find(group.transform, "ItemStar(Clone)").GetComponent<Collider2D>();
        Player.gameObject.SendMessage("OnTriggerEnter2D", star);
        other.SetUp(1, true);
        Run(0.2f);
        // Both the item and the star now sit under the other group.
        Assert.Same(other.transform, item.parent);
        Assert.Same(other, star.GetComponentInParent<TrapGroup>());
        Vector3 placed = item.localPosition;
        // As in a group of another layout, its item spot differs from the other group's.
        Scene.Find(group.transform, "ReversePoint").localPosition = Vector3.zero;
        // Reusing the first group with neither item nor star must not pull them back or move the
        // item from where the other group placed it.
        group.SetUp(0, false);
        Run(0.2f);
        Assert.True(item.gameObject.activeSelf && star.gameObject.activeSelf);
        Assert.Equal(placed, item.localPosition);

        // A zoomer with no loop delay grows to the scale it is given.
        Zoomer grower = new GameObject("Grower").AddComponent<Zoomer>();
        // The fields are set by name through Scene.Set. With loopDelay 0 and one loop of 0.2
        // seconds, the scale must reach scaleTo.x, 1.5, within the 0.4-second run.
        foreach (var (field, value) in new (string, object)[] { ("scaleFrom", new Vector2(1, 1)), ("scaleTo", new Vector2(1.5f, 1)), ("loopDelay", 0f), ("duration", 0.2f), ("loopCount", 1) })
            Scene.Set(grower, field, value);
        Run(0.4f);
        Assert.Equal(1.5f, grower.transform.localScale.x, 3);
    }

    [Fact]
    public void UiPieces_ButtonPressAnimates_BonusTextHidesAtItsAnimationEnd_DailyItem()
    {
        Play();
        Transform pause = Scene.Find(Scene.UIRoot, "Pause");
        float restY = pause.localPosition.y;
        // Scene.Press without Run shows the pressed look at once, 5 units lower at scale 0.98.
        // After 0.3 seconds the button is back at rest.
        Assert.True(Scene.Press("Pause"));
        Assert.Equal(restY - 5, pause.localPosition.y, 3);
        Assert.Equal(0.98f, pause.localScale.x, 3);
        Run(0.3f);
        Assert.Equal(restY, pause.localPosition.y, 3);
        Assert.Equal(1f, pause.localScale.x, 3);
        Press("Resume");

        Contact("basket");
        Assert.True(Shown("Swish"));
        // Ending the bonus animations hides Swish, which hides itself at its animation's end.
        Scene.EndBonusAnimations();
        Assert.False(Shown("Swish"));

        DailyItem daily = Scene.Find(Scene.UIRoot, "DailyItem").GetComponent<DailyItem>();
        // With these arguments the Reward child is hidden.
        daily.SetUp("DAY 1", "", null, false);
        Assert.False(Scene.Find(daily.transform, "Reward").gameObject.activeSelf);
        // OnDone relabels the day from DayIndex and shows Done.
        daily.DayIndex = 3;
        daily.OnDone();
        Assert.Equal("DAY 3", Scene.Find(daily.transform, "Day").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(Scene.Find(daily.transform, "Done").gameObject.activeSelf);
    }
}
