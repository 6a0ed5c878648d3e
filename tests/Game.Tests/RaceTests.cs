// The run: the scene the host builds, driven with taps, holds and releases as the player
// gives them. The test only decides when to hold and release, from where the car is; the game drives.
using System;
using System.Linq;
using GarnoNo;
using GarnoNo.ObstacleSystem;
using TMPro;
using UnityEngine;
using Xunit;
using static Fresh;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class RaceTests
{
    /// <summary>
    /// Each of these three shortcuts reads its singleton anew on every access, so after the Retry
    /// test reloads the scene, Game gives the new GameManager.
    /// </summary>
    static GameManager Game => GameManager.Instance;
    static Car Player => RacingManager.Instance.PlayerCar;
    static double Gems => CarUserDataManager.Instance.Currency;

    // A player who has given consent (and seen the tutorial unless firstRun), on roads laid from a fixed seed.
    static void Launch(bool firstRun = false, bool multiplayerUnlocked = false, int seed = 1)
    {
        Fresh.Engine();
        // The seed is set before GameHost.Start, so the roads are laid from it.
        // ACarRevivedOnAScalerRoadStillLevelsUp depends on seed 2 making road 21 a turn.
        Random.InitState(seed);
        PlayerPrefs.SetInt("AdsConsent", 1);
        PlayerPrefs.SetInt("AnalyticsConsent", 1);
        // These prefs are written before GameHost.Start so the scene reads them as it comes up.
        // Without IsTutorialShown, the first turn stops time and waits for the touch.
        if (!firstRun) PlayerPrefs.SetInt("IsTutorialShown", 1);
        if (multiplayerUnlocked) PlayerPrefs.SetInt("IsMultiplierUnlocked", 1);
        GameHost.Start(null);
        // One second lets the scene settle before tests look up objects such as TopPanel or the
        // camera rig.
        GameHost.Run("wait 1");
    }

    static void StartRun()
    {
        // The wait after the tap gives the car time to build speed. The first test checks this as
        // a vertical velocity above 4.
        GameHost.Run("tap StartMenu.StartGame");
        GameHost.Run("wait 1");
    }

    // Holds once the car reaches the pivot line of its turn and lets go at releaseDistance from the
    // perfect point (inside the perfect window at 0.6); a turn at or past noHoldFrom is not held.
    static void Drive(Func<bool> until, float releaseDistance = 0.6f, int noHoldFrom = int.MaxValue, float seconds = 60)
    {
        // The turn that was last released is kept here. It can remain LastPinRoad after the
        // release, so without this check it would be held a second time.
        RoadObject done = null;
        bool held = false;
        // The frame budget is seconds times 60 steps. For example, 60 s gives 3600 steps and 90 s
        // gives 5400. The loop stops early as soon as until() holds.
        for (int f = 0; f < seconds * 60 && !until(); f++)
        {
            var turn = Player.LastPinRoad;
            bool hold = held;
            // A turn whose RoadCount is at or above noHoldFrom is never held. With 0, no turn is
            // held, so the car runs into the first turn's wall. The default int.MaxValue holds
            // every turn.
            if (turn != null && turn != done && turn.RoadCount < noHoldFrom)
            {
                // This projects the car's offset from the pivot onto the turn's up axis. It is
                // negative before the pivot line and positive past it, so a hold starts just under
                // 0.1 before the line.
                float along = Vector3.Dot(Player.transform.position - turn.GetPivotPoint().position, turn.transform.up);
                if (!held && along > -0.1f) hold = true;
                // Release comes once the car is within releaseDistance of the perfect point. A
                // larger value lets go farther from that point, outside the perfect window.
                if (held && (turn.GetPerfectPoint().position - Player.transform.position).magnitude < releaseDistance)
                {
                    hold = false;
                    done = turn;
                }
            }
            // Hold and release are sent only when the wanted state changes. Otherwise the game is
            // simply stepped one frame, and held mirrors what the host has been told.
            if (hold != held) GameHost.Run(hold ? "hold" : "release");
            else GameHost.Frames(1);
            held = hold;
        }
        // The loop can also end because the frame budget ran out. In that case this assertion
        // fails the test.
        Assert.True(until(), "the awaited state did not come");
    }

    /// <summary>
    /// The lookup includes inactive children. First throws if no text has that name.
    /// </summary>
    static string Text(Component root, string name) =>
        root.GetComponentsInChildren<TextMeshProUGUI>(true).First(t => t.name == name).text;

    /// <summary>
    /// Returns null while no road with that count has been laid yet. This lets a caller wait on
    /// Road(n) != null.
    /// </summary>
    static RoadObject Road(int count) => Object.FindObjectsOfType<RoadObject>().FirstOrDefault(r => r.RoadCount == count);

    [Fact]
    public void ARunStartsAndScoresAsIndexPointsPass()
    {
        Launch();
        // The rig position is taken before the start so the camera's movement can be measured
        // against it afterwards.
        var rig = Object.FindObjectOfType<Camera2DFollow>().transform;
        var rigStart = rig.position;
        StartRun();
        Assert.True(Game.IsStarted);
        Assert.False(Object.FindObjectOfType<StartMenu>());
        Assert.True(Player.GetComponent<Rigidbody2D>().velocity.y > 4);

        Drive(() => Game.Score == 2); // the two start straights' points
        Assert.Equal(2, Object.FindObjectOfType<TopPanel>().CurrentPoint);
        Assert.True(rig.position.y - rigStart.y > 2, "the camera follows past the start line");
        Assert.True(Object.FindObjectsOfType<RoadObject>().Length >= 8, "roads are laid ahead");
        Assert.Empty(Errors);
    }

    [Fact]
    public void HoldingAtATurnSwingsTheCarRoundItsPin()
    {
        Launch(firstRun: true);
        StartRun();
        // The road numbered 1 is captured now. Its RoadCount changing later shows the same object
        // was renumbered for reuse.
        var first = Object.FindObjectsOfType<RoadObject>().First(r => r.RoadCount == 1);
        // Two seconds bring the car to the first turn. Because firstRun skipped IsTutorialShown,
        // the tutorial stops time there.
        GameHost.Run("wait 2");
        Assert.Equal(0f, Time.timeScale); // the tutorial waits for the touch
        var turn = (RoadTurn)Player.LastPinRoad;
        var pin = turn.Pin.transform.position;

        GameHost.Run("hold");
        GameHost.Run("wait 0.5");
        Assert.True(Player.HasActiveRopeConnection);
        // The distance to the pin is measured once the rope is attached and again half a second
        // later. Equality to two decimals shows the car swings on a fixed radius.
        float radius = (Player.transform.position - pin).magnitude;
        GameHost.Run("wait 0.5");
        Assert.Equal(radius, (Player.transform.position - pin).magnitude, 2);
        GameHost.Run("wait 1");
        Assert.Equal(0f, Time.timeScale); // and again for the release
        GameHost.Run("release");
        GameHost.Run("wait 1");
        Assert.False(Player.IsDeath);
        // A dot product of -1 between the up vectors means the car now faces opposite to the
        // turn's up, i.e. it has swung round.
        Assert.Equal(-1, Mathf.RoundToInt(Vector3.Dot(Player.transform.up, turn.transform.up)));
        // This is three points: the two start straights plus this turn.
        Assert.Equal(3, Game.Score);
        Assert.True(CarUserDataManager.Instance.IsTutorialShown);
        Assert.Equal(1f, Time.timeScale);

        Drive(() => first.RoadCount != 1); // the first road went back to the pool behind the car
        Assert.Empty(Errors);
    }

    [Fact]
    public void PerfectReleasesCountAndAStreakBringsFever()
    {
        Launch();
        StartRun();
        Drive(() => Player.PerfectStreak == 1);
        Assert.Same(Player.CarDetails.PerfectImage, Player.GetComponent<SpriteRenderer>().sprite);
        Assert.False(RacingManager.Instance.IsFeverMode);
        // Fever only starts at a streak of three; one perfect turn was not enough.
        Drive(() => Player.PerfectStreak == 3);
        Assert.True(RacingManager.Instance.IsFeverMode);
        var trail = Player.GetComponentsInChildren<TrailRenderer>(true).First(t => t.name == "carTrail");
        Assert.NotEqual(Color.white, trail.startColor);

        // The current streak is stored so Drive stops on any change to it. The change is then
        // checked to be a reset to 0.
        int streak = Player.PerfectStreak; // a late release misses the window
        Drive(() => Player.PerfectStreak != streak, releaseDistance: 1.6f);
        Assert.Equal(0, Player.PerfectStreak);
        Assert.False(RacingManager.Instance.IsFeverMode);
        Assert.Same(Player.CarDetails.Image, Player.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(Color.white, trail.startColor);
        Assert.Empty(Errors);
    }

    [Fact]
    public void HittingAWallEndsTheRunAndSavesTheBestScore()
    {
        Launch();
        StartRun();
        Drive(() => Game.IsFinished, noHoldFrom: 0); // no hold: straight into the first turn's wall
        Assert.True(Player.IsDeath);
        GameHost.Run("wait 2");
        var end = Object.FindObjectOfType<EndGameScript>();
        Assert.NotNull(end);
        // Only the two start straights were scored before the crash. As the first run, that score
        // is also the best.
        Assert.Equal("2", Text(end, "currentScoreText"));
        Assert.Equal("2", Text(end, "bestScoreText"));
        Assert.Equal(2, CarUserDataManager.Instance.HighScore);
        Assert.True(Game.IsGameOver);
        Assert.Equal(1, Game.GameCount);
        Assert.True(Game.Score < Game.GameSettings.MinimumScoreForContinue); // so no continue offer
        Assert.Null(Object.FindObjectOfType<ContinuePanel>());
        Assert.Empty(Errors);
    }

    [Fact]
    public void ContinueResumesOnTheNextStraightRoad()
    {
        Launch();
        StartRun();
        Drive(() => Game.Score >= 11);
        // From the turn the car is on now, no turn is held, so the run ends at this turn or the
        // next one.
        int crashTurn = Player.LastPinRoad.RoadCount;
        Drive(() => Game.IsFinished, noHoldFrom: crashTurn);
        GameHost.Run("wait 1");
        Assert.NotNull(Object.FindObjectOfType<ContinuePanel>());

        GameHost.Run("tap ContinuePanel.ContinueButtonPressed");
        GameHost.Run("wait 0.5");
        var road = Player.LastEnteredRoad;
        Assert.IsType<RoadStraight>(road);
        Assert.True(road.RoadCount > crashTurn);
        // The revived car is placed exactly at the road's position.
        Assert.Equal(road.transform.position, Player.transform.position);
        Assert.True(Player.IsDeath); // until the 3-2-1
        GameHost.Run("wait 3");
        Assert.False(Player.IsDeath);
        int score = Game.Score;
        // Two more points after the revival show the run goes on normally.
        Drive(() => Game.Score > score + 1);
        Assert.True(Game.IsContinueUsed);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ALevelUpChangesTheTopBarRange()
    {
        Launch();
        var topPanel = Object.FindObjectOfType<TopPanel>();
        var camera = Object.FindObjectOfType<Camera>();
        StartRun();
        // Before the first level-up, the bar's destination is 11.
        Assert.Equal("11", Text(topPanel, "destinationText"));
        Drive(() => Player.LastEnteredRoad is ScalerRoad);
        // Entering the ScalerRoad moves the bar's range from 11 to 21.
        Assert.Equal("11", Text(topPanel, "startPointText"));
        Assert.Equal("21", Text(topPanel, "destinationText"));
        // The wait gives the background color time to change to the second level's color.
        GameHost.Run("wait 3");
        var levels = Game.GameSettings.RoadLevelColors.List;
        Assert.Equal(levels[1].BackgroundColor, camera.backgroundColor);
        Drive(() => Game.Score == 12); // the next level's points follow on
        Assert.Empty(Errors);
    }

    [Fact]
    public void DrivingThroughARubyAddsGems()
    {
        Launch();
        StartRun();
        Drive(() => Gems > 0);
        // Single finds the one ruby whose text has been filled in, i.e. the one the car drove
        // through. It throws if none or several have text.
        var ruby = Object.FindObjectsOfType<RubyItem>().Single(r => r.GetComponentInChildren<TextMeshPro>().text != "");
        // A ruby is worth 2 in fever mode and 1 otherwise.
        int value = RacingManager.Instance.IsFeverMode ? 2 : 1;
        Assert.Equal("+" + value, ruby.GetComponentInChildren<TextMeshPro>().text);
        Assert.Equal(value, Gems);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AMultiplayerRaceRanksTheCarsAndEndsWithTheRacePanel()
    {
        Launch(multiplayerUnlocked: true);
        GameHost.Run("tap GameModeController.OnModeButtonTap");
        StartRun();
        var cars = CarFactory.Instance.Cars;
        // A race has four cars: the player and three rivals, each with a distinct driver name.
        Assert.Equal(4, cars.Count);
        var rivals = cars.Where(c => !c.IsPlayer).ToList();
        Assert.Equal(3, rivals.Select(c => c.DriverName).Distinct().Count());
        Assert.Contains(rivals, c => !((AIControlInput)c.Driver).IsSmart);
        // Ranks 0 to 3 are each given exactly once.
        Assert.Equal(new[] { 0, 1, 2, 3 }, cars.Select(c => c.CurrentRank).OrderBy(r => r));
        int turns = 0, perfects = 0;
        // Only the smart rivals' turns are counted. This subscription has to be made before Drive
        // so that every turn is seen.
        foreach (var car in rivals.Where(c => ((AIControlInput)c.Driver).IsSmart))
            car.OnTurn += (c, perfect) => { turns++; if (perfect) perfects++; };

        Drive(() => Game.IsFinished, seconds: 90);
        // The smart AIs let go on the release guide (a perfect turn), but on some turns choose an early release.
        Assert.InRange(perfects, turns / 2 + 1, turns - 1);
        GameHost.Run("wait 1");
        var panel = Object.FindObjectOfType<RaceCompletedPanelHandler>();
        Assert.NotNull(panel);
        // The place in FinalRaceResults is zero-based, so 1 is added before it is turned into
        // order text.
        int place = Game.FinalRaceResults.IndexOf(Player);
        Assert.Equal((place + 1).GetOrderText(), Text(panel, "rankText"));
        Assert.All(cars, c => Assert.False(c.IsDeath)); // the idiot AI too
        Assert.Equal(0, Game.Score); // a race scores no points
        Assert.Empty(Errors);
    }

    [Fact]
    public void AMultiplayerCrashEndsWithTheRaceFailedPanelAndNoContinue()
    {
        Launch(multiplayerUnlocked: true);
        GameHost.Run("tap GameModeController.OnModeButtonTap");
        StartRun();
        Drive(() => Game.IsFinished, noHoldFrom: 0);
        GameHost.Run("wait 1");
        Assert.Null(Object.FindObjectOfType<ContinuePanel>());
        Assert.NotNull(Object.FindObjectOfType<RaceFailedPanelHandler>());
        Assert.Null(Object.FindObjectOfType<RaceCompletedPanelHandler>());
        GameHost.Run("wait 10"); // the other cars race on and pass the player
        // Rank 3 is the last of the four ranks 0 to 3.
        Assert.Equal(3, Player.CurrentRank);
        Assert.Null(Object.FindObjectOfType<PlayerRankingIndicatorHandler>());
        Assert.Empty(Errors);
    }

    [Fact]
    public void RetryReloadsTheSceneAndKeepsTheBestScore()
    {
        Launch();
        StartRun();
        Drive(() => Game.Score == 4);
        // From score 4, the current turn and every later turn go unheld, so the first run ends
        // with 4.
        Drive(() => Game.IsFinished, noHoldFrom: Player.LastPinRoad.RoadCount);
        GameHost.Run("wait 2");
        // The old GameManager is kept to show that Retry makes a new instance by reloading the
        // scene.
        var oldGame = Game;
        GameHost.Run("tap EndGameScript.RetryButtonPressed");
        GameHost.Run("wait 1");
        Assert.NotSame(oldGame, Game);
        Assert.False(Game.IsStarted);
        Assert.Equal(0, Game.Score);

        StartRun();
        Drive(() => Game.IsFinished, noHoldFrom: 0); // a lower score this time
        GameHost.Run("wait 2");
        // The second run ends below 4, so the saved high score stays 4. GameCount also carries
        // over the reload, reaching 2.
        Assert.Equal(4, CarUserDataManager.Instance.HighScore);
        Assert.Equal("4", Text(Object.FindObjectOfType<EndGameScript>(), "bestScoreText"));
        Assert.Equal(2, Game.GameCount);
        Assert.Empty(Errors);
    }

    [Fact]
    public void ACarRevivedOnAScalerRoadStillLevelsUp()
    {
        Launch(seed: 2); // roads where a level's last piece (21) is a turn
        var topPanel = Object.FindObjectOfType<TopPanel>();
        StartRun();
        // Waiting until road 22 exists shows the layout around the level's end before anything
        // depends on it.
        Drive(() => Road(22) != null);
        Assert.IsAssignableFrom<RoadTurn>(Road(21));
        Assert.IsType<ScalerRoad>(Road(22));
        // Turn 21 is not held, so the crash happens there and the continue places the car on the
        // ScalerRoad 22.
        Drive(() => Game.IsFinished, noHoldFrom: 21);
        GameHost.Run("wait 1");
        GameHost.Run("tap ContinuePanel.ContinueButtonPressed");
        GameHost.Run("wait 0.5");
        Assert.IsType<ScalerRoad>(Player.LastEnteredRoad);
        // The range 21 to 36 shows the level-up still happened, even though the car was revived
        // onto the ScalerRoad rather than driving in.
        Assert.Equal("21", Text(topPanel, "startPointText"));
        Assert.Equal("36", Text(topPanel, "destinationText"));
        GameHost.Run("wait 3");
        Drive(() => Game.Score == 21);
        Assert.Empty(Errors);
    }
}
