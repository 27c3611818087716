/*
 * Checks the GamePlay scene's driving rules and level flow. Each test builds the scene through
 * GameTest.GamePlay, changes the car's speed with Drive and crosses tagged trigger zones with
 * Enter and Exit. Drive sets the speed and then runs a quarter-second frame, so rules read in
 * Update see the new speed. Enter and Exit deliver OnTriggerEnter and OnTriggerExit at once,
 * without a frame. Each verdict is read from the DrivingPoints pref, which every test starts at
 * 100, and from the rule's foul and praise texts. Completion is tested by setting the UI's flags
 * through reflection and watching the CoinsEarned and Lives prefs.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrivingTests : GameTest
{
    public DrivingTests()
    {
        // The base constructor runs first and empties PlayerPrefs, so this 100 survives and is the
        // baseline AssertJudged measures against.
        PlayerPrefs.SetInt("DrivingPoints", 100);
    }

    static int Points => PlayerPrefs.GetInt("DrivingPoints");

    // A rule's verdict: a foul costs 5 of the 100 points and shows its foul text, else its praise text shows.
    static void AssertJudged(bool foul, Text foulText, Text praiseText)
    {
        // One foul is expected to cost exactly 5, so 95 means one foul, and a second foul would
        // show as 90 and fail the check.
        Assert.Equal(foul ? 95 : 100, Points);
        Assert.Equal(foul, foulText.gameObject.activeSelf);
        Assert.Equal(!foul, praiseText.gameObject.activeSelf);
    }

    [Fact]
    public void LevelStartsFrozenWithTheChosenCarAtTheSpawnPoint()
    {
        PlayerPrefs.SetInt("IntroPanel", 2);
        // Level 3 and car 1 are expected to pick the zero-based Levels[2], ObjectiveTexts[2]
        // ("Objective 3") and Cars[1], and to leave Cars[0] hidden.
        var ui = GamePlay(3, car: 1);
        Assert.True(ui.IntroPanel.gameObject.activeSelf);
        Assert.Equal("Objective 3", ui.ObjectiveText.text);
        Assert.True(ui.Levels[2].activeSelf);
        Assert.Same(ui.Cars[1], ui.Current_car);
        Assert.True(ui.Current_car.activeSelf);
        Assert.False(ui.Cars[0].activeSelf);
        // (4, 0, 9) is the SpawnPoint position that GameTest.GamePlay places.
        Assert.Equal(new Vector3(4, 0, 9), ui.Current_car.transform.position);
        Assert.Same(ui.Current_car.transform, UnityEngine.Object.FindObjectOfType<RCC_Camera>().playerCar);
        Assert.Same(ui.Current_car.transform, UnityEngine.Object.FindObjectOfType<RCC_FixedCamera>().currentCar);
        // The level is expected to be frozen with a near-zero timeScale until OK is pressed.
        Assert.True(Time.timeScale < 0.001f);
        ui.OkPressed();
        Assert.Equal(1, Time.timeScale);
        Assert.False(ui.ObjectiveImage.gameObject.activeSelf);
        ui.CrossPressed();
        Assert.False(ui.IntroPanel.gameObject.activeSelf);
        // A fresh load destroys every object that was not kept, so the closed intro panel has to
        // stay closed through what persists across loads.
        Assert.False(GamePlay(3).IntroPanel.gameObject.activeSelf);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SeatbeltIsJudgedOnceWhenTheRunningCarFirstPassesFive(bool belt)
    {
        var ui = GamePlay(1);
        ui.OkPressed();
        if (belt)
            ui.SeatBeltPressed();
        // At 20 with the engine off nothing is judged, and at 5 with it running nothing is judged
        // either; the verdict is expected only once the speed passes five.
        Drive(ui, 20);
        Car(ui).engineRunning = true;
        Drive(ui, 5);
        Assert.False(ui.seatbeltCheckbool);
        Drive(ui, 6);
        // Fastening the belt after the verdict and driving on at 30 must not change it, so the
        // rule judges only once.
        ui.SeatBeltPressed();
        Drive(ui, 30);
        AssertJudged(!belt, ui.SeatBelt_FoulText, ui.SeatBelt_AppreciateText);
    }

    /// <summary>
    /// For a foul, the exit speed must exceed the entry speed and be at least 20. With (10, 20), 20
    /// &gt; 10 and 20 ≥ 20, so it is a foul. (10, 19) is faster but under twenty, and (25, 18) and
    /// (30, 30) are not faster.
    /// </summary>
    [Theory]
    [InlineData(10, 20, true)]
    [InlineData(25, 18, false)]
    [InlineData(10, 19, false)]
    [InlineData(30, 30, false)]
    public void SlowZoneLeftFasterThanEnteredAtTwentyOrMoreIsAFoul(float entry, float exit, bool foul)
    {
        var ui = GamePlay(1);
        // Speeds are set without Drive because the zones are expected to read the speed inside the
        // trigger message itself, with no frame between.
        Car(ui).speed = entry;
        Enter(Zone("SpeedChecker"), ui.Current_car);
        Car(ui).speed = exit;
        Exit(Zone("SlowPole"), ui.Current_car);
        AssertJudged(foul, ui.Slow_FoulText, ui.Slow_AppreciateText);
        Assert.Equal(!foul, ui.Go_Slow);
    }

    [Theory]
    [InlineData(2, false)]
    [InlineData(3, true)]
    public void StopZoneLeftWithoutDroppingBelowThreeIsAFoul(float slowest, bool foul)
    {
        var ui = GamePlay(9);
        var stop = Zone("StopPole");
        // The car is stopped before entering. Inside the zone it falls to the case's slowest speed
        // and then leaves at 15. A slowest of 2 is below three and passes, while 3 is a foul.
        Drive(ui, 0);
        Enter(stop, ui.Current_car);
        Drive(ui, slowest);
        Drive(ui, 15);
        Exit(stop, ui.Current_car);
        Drive(ui, 0);
        Assert.Equal(!foul, ui.StopSign);
        AssertJudged(foul, ui.Stop_FoulText, ui.Stop_AppreciateText);
    }

    [Theory]
    [InlineData(60, false)]
    [InlineData(61, true)]
    public void SpeedAboveSixtyInALimitZoneIsOneFoul(float speed, bool foul)
    {
        var ui = GamePlay(5);
        var limit = Zone("SpeedLimit");
        // The 80 before entering must not count. Two frames over the limit inside the zone must
        // still cost one foul (95, not 90), and exactly 60 passes.
        Drive(ui, 80);
        Enter(limit, ui.Current_car);
        Drive(ui, speed);
        Drive(ui, speed);
        Exit(limit, ui.Current_car);
        Assert.Equal(foul, ui.SpeedLimitBool);
        AssertJudged(foul, ui.SpeedLimit_FoulText, ui.SpeedLimit_AppreciateText);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(2)]
    public void OnlyTheFirstLaneChangeIsAFoulAndItTakesThePraise(int laneChanges)
    {
        var ui = GamePlay(2);
        var lane = Zone("LaneChanger");
        // Two lane changes must still cost only 5 points. The verdict comes on entering
        // LaneChangerExit, and on a foul the praise text stays hidden.
        for (int i = 0; i < laneChanges; i++)
            Enter(lane, ui.Current_car);
        Enter(Zone("LaneChangerExit"), ui.Current_car);
        bool foul = laneChanges > 0;
        Assert.Equal(foul, ui.LaneChanger_bool);
        AssertJudged(foul, ui.LaneChanger_FoulText, ui.LaneChanger_AppreciateText);
    }

    [Fact]
    public void ParkingNoParkingAndUTurnZonesSetTheirFlags()
    {
        var ui = GamePlay(3);
        var car = ui.Current_car;
        var parking = Zone("Parking");
        var noParking = Zone("NoParking");
        var noUTurn = Zone("NoUTurn");
        // Entering NoUTurn before any Uturn zone is expected to leave No_Uturn_Check false; only
        // after a Uturn does it turn true.
        Enter(noUTurn, car);
        Assert.False(ui.No_Uturn_Check);
        Enter(parking, car);
        // The parking image and the NoParking flag are expected to follow the car, on while inside
        // and off after leaving.
        Assert.True(ui.ParkingImage.gameObject.activeSelf);
        Exit(parking, car);
        Assert.False(ui.ParkingImage.gameObject.activeSelf);
        Enter(noParking, car);
        Assert.True(ui.NoParking_Bool);
        Exit(noParking, car);
        Assert.False(ui.NoParking_Bool);
        Enter(Zone("Uturn"), car);
        Enter(noUTurn, car);
        Assert.True(ui.Uturn_Check);
        Assert.True(ui.No_Uturn_Check);
    }

    [Theory]
    [InlineData("RightTurn", "RightIndicatorPressed", true)]
    [InlineData("LeftTurn", "LeftIndicatorPressed", true)]
    [InlineData("LeftTurn", "RightIndicatorPressed", false)]
    [InlineData("RightTurn", "RightIndicatorPressed RightIndicatorPressed", false)]
    public void TurnIsPraisedOnlyWithItsIndicatorOn(string turn, string presses, bool praised)
    {
        var ui = GamePlay(1);
        var zone = Zone(turn);
        Enter(zone, ui.Current_car);
        foreach (var handler in presses.Split(' '))
            typeof(GamePlayUi).GetMethod(handler).Invoke(ui, null);
        Drive(ui, 10);
        Exit(zone, ui.Current_car);
        AssertJudged(!praised, ui.Indicator_FoulText, ui.Indicator_AppreciateText);
    }

    [Fact]
    public void LevelOneDrivenByItsRulesIsCompletedAndShownTwoSecondsLater()
    {
        var ui = GamePlay(1);
        var car = ui.Current_car;
        ui.OkPressed();
        ui.SeatBeltPressed();
        Car(ui).engineRunning = true;
        // With the belt on and the engine running, passing five is expected to be judged without a
        // foul, followed by a signalled right turn, a slow zone left slower (15) and a limit zone
        // driven at 55.
        Drive(ui, 30);
        var turn = Zone("RightTurn");
        Enter(turn, car);
        ui.RightIndicatorPressed();
        Drive(ui, 20);
        Exit(turn, car);
        ui.RightIndicatorPressed();
        Enter(Zone("SpeedChecker"), car);
        Drive(ui, 15);
        Exit(Zone("SlowPole"), car);
        var limit = Zone("SpeedLimit");
        Enter(limit, car);
        Drive(ui, 55);
        Exit(limit, car);
        Drive(ui, 0);
        UnityEngine.Object.FindObjectOfType<CompletionCheck>().Check_level_Completion();
        // 500 coins are expected at once, while the complete panel waits 2 seconds of scaled time.
        // After the 1.5 s frame it is still hidden, and after the 0.5 s frame, at 2.0 s, it shows.
        Assert.Equal(500, PlayerPrefs.GetInt("CoinsEarned"));
        Engine.RunFrame(1.5f);
        Assert.False(ui.LevelCompleteImage.gameObject.activeSelf);
        Engine.RunFrame(0.5f);
        Assert.True(ui.LevelCompleteImage.gameObject.activeSelf);
        // No fouls happened, so all 100 points remain in the text.
        Assert.Equal("You have 100/100 Driving Points", ui.LevelComleteTExt.text);
    }

    // What one completion check did: "complete" adds 500 coins at once, "fail" takes a life 2 seconds later.
    static string Judge(GamePlayUi ui, string[] flags, string[] on)
    {
        foreach (var flag in flags)
            typeof(GamePlayUi).GetField(flag).SetValue(ui, on.Contains(flag));
        int coins = PlayerPrefs.GetInt("CoinsEarned"), lives = PlayerPrefs.GetInt("Lives");
        UnityEngine.Object.FindObjectOfType<CompletionCheck>().Check_level_Completion();
        // Invoke timers run on scaled time, so timeScale is set to 1 first; otherwise the 2 s
        // frame would advance the clock almost nothing and a delayed life loss would not come due.
        Time.timeScale = 1;
        Engine.RunFrame(2);
        // Complete is tested before fail, and both compare against the counts taken just before
        // this check, so repeated calls on one scene do not mix.
        return PlayerPrefs.GetInt("CoinsEarned") == coins + 500 ? "complete" : PlayerPrefs.GetInt("Lives") == lives - 1 ? "fail" : "neither";
    }

    [Theory]
    [InlineData(1, "RightIndicatorChecker Go_Slow", "SpeedLimitBool")]
    [InlineData(2, "RightIndicatorChecker Go_Slow", "SpeedLimitBool LaneChanger_bool")]
    [InlineData(3, "Uturn_Check", "SpeedLimitBool NoParking_Bool")]
    [InlineData(4, "RightIndicatorChecker Go_Slow", "SpeedLimitBool")]
    [InlineData(5, "", "SpeedLimitBool")]
    [InlineData(6, "RightIndicatorChecker Go_Slow", "NoParking_Bool LaneChanger_bool SpeedLimitBool")]
    [InlineData(7, "RightIndicatorChecker Go_Slow", "SpeedLimitBool")]
    [InlineData(8, "RightIndicatorChecker Go_Slow", "SpeedLimitBool")]
    [InlineData(9, "RightIndicatorChecker Go_Slow StopSign", "LaneChanger_bool SpeedLimitBool")]
    [InlineData(10, "RightIndicatorChecker Go_Slow StopSign", "NoParking_Bool LaneChanger_bool SpeedLimitBool")]
    public void EachLevelCompletesWithItsRequiredActionsAndFailsWithoutOneOrWithAFoul(int level, string required, string forbidden)
    {
        var ui = GamePlay(1);
        // Set after the scene has loaded, so the check is expected to read the level when it runs,
        // not when the scene started.
        PlayerPrefs.SetInt("LevelSelected", level);
        // RemoveEmptyEntries turns level 5's empty list into no needs, while the forbidden lists
        // are never empty. For level 9 this gives 3 needs and 2 fouls: one complete judgment, 3
        // with a need missing and 2 with a foul added, 6 in all.
        var needs = required.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var fouls = forbidden.Split(' ');
        var flags = needs.Concat(fouls).ToArray();
        Assert.Equal("complete", Judge(ui, flags, needs));
        foreach (var need in needs)
            Assert.Equal("fail", Judge(ui, flags, needs.Except(new[] { need }).ToArray()));
        foreach (var foul in fouls)
            Assert.Equal("fail", Judge(ui, flags, needs.Append(foul).ToArray()));
    }

    [Fact]
    public void ALevelOutsideOneToTenNeitherCompletesNorFails()
    {
        var ui = GamePlay(1);
        PlayerPrefs.SetInt("LevelSelected", 11);
        // Level 11 has both turn-and-slow flags set and no fouls, yet neither coins nor lives are
        // expected to change.
        Assert.Equal("neither", Judge(ui, new[] { "RightIndicatorChecker", "Go_Slow" }, new[] { "RightIndicatorChecker", "Go_Slow" }));
    }

    [Fact]
    public void CountdownFailsTheLevelOnceAtZeroAndTheFailPanelTakesALifeTwoSecondsLater()
    {
        PlayerPrefs.SetInt("Lives", 3);
        var ui = GamePlay(5);
        ui.OkPressed();
        // The timer is added after the scene has loaded, so its Start runs in the next
        // RunFrame(0), which is why the text is read only after that frame.
        new GameObject("Timer").AddComponent<TimeManager>().Seconds = 1;
        Engine.RunFrame(0);
        Assert.Equal("00 : 01", ui.TimerText.text);
        Engine.RunFrame(1);
        Engine.RunFrame(0.5f);
        // The clock reaches 3.0 s here, and the fail panel is expected to be still hidden; it
        // shows only after the next 0.5 s frame, at 3.5 s.
        Engine.RunFrame(1.5f);
        Assert.False(ui.LevelFailImage.gameObject.activeSelf);
        Engine.RunFrame(0.5f);
        Assert.True(ui.LevelFailImage.gameObject.activeSelf);
        Time.timeScale = 1;
        Engine.RunFrame(5);
        Engine.RunFrame(5);
        // Ten more seconds pass, yet Lives drops only from 3 to 2, so the countdown fails the
        // level once.
        Assert.Equal(2, PlayerPrefs.GetInt("Lives"));
    }

    [Fact]
    public void InLevelButtonsPauseRestartAdvanceAndGoHome()
    {
        PlayerPrefs.SetInt("Lives", 1);
        var ui = GamePlay(9);
        ui.PausePressed();
        Assert.True(ui.PauseImage.gameObject.activeSelf);
        // Pause is expected to freeze time with a near-zero timeScale, and Resume to restore it to
        // 1.
        Assert.True(Time.timeScale < 0.001f);
        ui.ResumePressed();
        Assert.False(ui.PauseImage.gameObject.activeSelf);
        Assert.Equal(1, Time.timeScale);
        ui.RestartPressed();
        Engine.RunFrame(0);
        // The restart load is carried out at the end of the frame, which destroys the old UI, and
        // a destroyed object compares equal to null.
        Assert.True(ui == null);
        Assert.Equal("GamePlay", Application.loadedLevelName);
        // The newly loaded scene's behaviours get Start only in the next frame, so one more frame
        // runs before the new UI is used.
        Engine.RunFrame(0);
        UnityEngine.Object.FindObjectOfType<GamePlayUi>().NextPressed();
        Engine.RunFrame(0);
        Engine.RunFrame(0);
        Assert.Equal(10, PlayerPrefs.GetInt("LevelSelected"));
        Assert.Equal("GamePlay", Application.loadedLevelName);
        UnityEngine.Object.FindObjectOfType<GamePlayUi>().NextPressed();
        Engine.RunFrame(0);
        Assert.Equal(10, PlayerPrefs.GetInt("LevelSelected"));
        // Next on level 10 is expected to leave LevelSelected at 10 and go to MainMenu. No
        // MainMenu builder is registered here, so the load only clears the objects and sets the
        // name.
        Assert.Equal("MainMenu", Application.loadedLevelName);
        GamePlay(1).HomePressed();
        Engine.RunFrame(0);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        PlayerPrefs.SetInt("Lives", 0);
        GamePlay(1).RestartPressed();
        Engine.RunFrame(0);
        // With no lives left, Restart is expected to go to MainMenu instead of reloading GamePlay.
        Assert.Equal("MainMenu", Application.loadedLevelName);
    }

    [Fact]
    public void SeatbeltAndEngineButtonsSwapTheirSprites()
    {
        var ui = GamePlay(1);
        var belt = ui.SeatBeltButton.GetComponent<Image>();
        var engine = ui.EngineStartButton.GetComponent<Image>();
        ui.SeatBeltPressed();
        ui.EngineButonPressed();
        // Each press is expected to swap the button's Image sprite, so two presses return it to
        // the off sprite.
        Assert.Same(ui.SeatbeltOn_Image, belt.sprite);
        Assert.Same(ui.engineonimage, engine.sprite);
        ui.SeatBeltPressed();
        ui.EngineButonPressed();
        Assert.Same(ui.seatbeltOff_Image, belt.sprite);
        Assert.Same(ui.engineoffimage, engine.sprite);
    }

    [Fact]
    public void SceneHelpersFollowThePlayerAndShowTheStoredNumbers()
    {
        var sound = Make<EnableSoundsEffect>();
        var animator = Make<enableAnimator>();
        // Both helpers start disabled so that the enter checks below show whether the trigger
        // switched them on.
        sound.audiosourceObject.enabled = animator.anim.enabled = false;
        var player = new GameObject("Player") { tag = "Player" };
        var body = new GameObject("body").AddComponent<Collider>();
        body.transform.parent = player.transform;
        var other = new GameObject("other").AddComponent<Collider>();
        other.transform.parent = new GameObject("traffic").transform;
        foreach (var zone in new[] { sound.gameObject, animator.gameObject })
            zone.SendMessage("OnTriggerEnter", other);
        Assert.False(sound.audiosourceObject.enabled || animator.anim.enabled);
        foreach (var zone in new[] { sound.gameObject, animator.gameObject })
            zone.SendMessage("OnTriggerEnter", body);
        Assert.True(sound.audiosourceObject.enabled && animator.anim.enabled);
        foreach (var zone in new[] { sound.gameObject, animator.gameObject })
            zone.SendMessage("OnTriggerExit", body);
        Assert.False(sound.audiosourceObject.enabled || animator.anim.enabled);

        var hidden = new GameObject("hint").AddComponent<HideObject>();
        hidden.Hide();
        Assert.False(hidden.gameObject.activeSelf);

        var coins = new GameObject("coins");
        coins.AddComponent<Text>();
        coins.AddComponent<ShowCoins>();
        var points = new GameObject("points");
        points.AddComponent<Text>();
        points.AddComponent<DrivingPoints>();
        PlayerPrefs.SetInt("CoinsEarned", 1500);
        // One frame lets ShowCoins and DrivingPoints run and fill their texts: 1500 from the pref
        // set above, and 100 from the constructor.
        Engine.RunFrame(0);
        Assert.Equal("1500", coins.GetComponent<Text>().text);
        Assert.Equal("100", points.GetComponent<Text>().text);
    }
}
