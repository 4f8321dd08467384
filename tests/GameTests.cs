/*
 * Plays the game by sending text commands to Program.Start and Program.Command, the way a player
 * would type them, and checks the status text that comes back. The engine's state is static and
 * carries over between tests. For that reason every test begins with Start, either directly or
 * through Play, and all tests sit in one class. At reads positions out of the status: for "ball
 * (1.50, -2.00)" it gives [[1.5, -2]]. Some tests move objects with GameObject.Find between
 * commands to set up a case.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Plays the game through the example's commands, as a player types them. One class: the tests share the engine.
public class GameTests {
    /// <summary>
    /// Returns the status from the last command, or the one from Start if no commands are given.
    /// </summary>
    static string Play(params string[] commands) {
        string status = Program.Start();
        foreach (string command in commands) {
            status = Program.Command(command);
        }
        return status;
    }

    // The x and y of each shown object of that name ("ball" and "camera" included), in order.
    static float[][] At(string status, string name) =>
        Regex.Matches(status, Regex.Escape(name) + @" \((-?[\d.]+), (-?[\d.]+)\)")
            .Select(m => new[] { 1, 2 }.Select(g => float.Parse(m.Groups[g].Value, CultureInfo.InvariantCulture)).ToArray()).ToArray();

    /// <summary>
    /// Each space-separated name is checked as a plain case-sensitive substring of the status, so a
    /// name also counts as shown when it is part of a longer shown name.
    /// </summary>
    static void Shows(string status, string shown, string hidden = "") {
        foreach (string name in shown.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
            Assert.Contains(name, status);
        }
        foreach (string name in hidden.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
            Assert.DoesNotContain(name, status);
        }
    }

    [Fact]
    public void TitleScreenShowsStartConfigAndQuit() {
        Shows(Program.Start(), "MainMenuCanvas StartButton ConfigButton QuitButton", "ContinueButton RestartButton ConfigMenuCanvas BackButton");
    }

    [Fact]
    public void ConfigButtonOpensConfigMenuAndBackReturns() {
        Program.Start();
        Shows(Program.Command("click ConfigButton"), "ConfigMenuCanvas BackButton", "MainMenuCanvas StartButton");
        Shows(Program.Command("click BackButton"), "MainMenuCanvas StartButton", "ConfigMenuCanvas BackButton");
    }

    [Fact]
    public void StartLoadsTheLevelWithItsOwnMenu() {
        string level = Play("click StartButton");
        Assert.StartsWith("scene 1", level);
        Shows(level, "EBoD", "MainMenuCanvas GameOverText");
        Shows(Program.Command("esc"), "MainMenuCanvas ContinueButton RestartButton QuitButton", "StartButton ConfigButton GameOverText");
    }

    [Fact]
    public void EscAndPPauseAndResume() {
        Play("click StartButton");
        string paused = Program.Command("esc");
        Assert.Contains("time scale 0,", paused);
        Shows(paused, "MainMenuCanvas");
        string resumed = Program.Command("esc");
        Assert.Contains("time scale 1,", resumed);
        Shows(resumed, "", "MainMenuCanvas");
        string p = Program.Command("p");
        Assert.Contains("time scale 0,", p);
        Shows(p, "", "MainMenuCanvas");
        Assert.Contains("time scale 1,", Program.Command("p"));
        Program.Command("esc");
        string continued = Program.Command("click ContinueButton");
        Assert.Contains("time scale 1,", continued);
        Shows(continued, "", "MainMenuCanvas");
    }

    /// <summary>
    /// After two seconds of play, r resets the ball to (0, 1) within one 0.02 s step. The restart
    /// button does the same from the paused menu, and its status already reads time scale 1.
    /// </summary>
    [Fact]
    public void RAndRestartButtonReloadTheLevel() {
        Play("click StartButton", "wait 2", "r");
        Assert.Contains("ball (0.00, 1.00)", Program.Command("wait 0.02"));
        Program.Command("wait 1");
        Program.Command("esc");
        Assert.Contains("time scale 1, ball (0.00, 1.00)", Program.Command("click RestartButton"));
    }

    /// <summary>
    /// Each check calls Play again, so the second one starts from a fresh Start and not from 1.1.
    /// </summary>
    [Fact]
    public void KeypadPlusAndMinusChangeTheTimeScale() {
        Assert.Contains("time scale 1.1,", Play("click StartButton", "+"));
        Assert.Contains("time scale 0.9,", Play("click StartButton", "-"));
    }

    /// <summary>
    /// Main reads commands from the redirected input. If the quit click ends it, the following
    /// "jump" line is never handled and no "unknown command" is printed.
    /// </summary>
    [Fact]
    public void QuitButtonEndsTheProgram() {
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetIn(new StringReader("click QuitButton\njump\n"));
        Program.Main();
        Assert.DoesNotContain("unknown command", output.ToString());
    }

    /// <summary>
    /// Reads the ball's x after each of four one-second waits. Each gap must exceed the one before
    /// by more than 0.03: for x = 1.2, 2.6, 4.1 the gaps 1.4 and 1.5 pass, since 1.5 &gt; 1.43.
    /// </summary>
    [Fact]
    public void BallIsPushedForwardHarderEveryInterval() {
        Play("click StartButton");
        float[] x = Enumerable.Range(0, 4).Select(_ => At(Program.Command("wait 1"), "ball")[0][0]).ToArray();
        Assert.True(x[0] > 1);
        Assert.True(x[2] - x[1] > x[1] - x[0] + 0.03 && x[3] - x[2] > x[2] - x[1] + 0.03, string.Join(" ", x));
    }

    /// <summary>
    /// The first jump lifts the ball above 2 within 0.3 s. A second space straight after must not
    /// stack a second jump, so the ball stays below 4. After a 1.5 s wait, a click on EBoD jumps
    /// again.
    /// </summary>
    [Fact]
    public void SpaceOrClickJumpsOnceInsideTheCooldown() {
        Assert.True(At(Play("click StartButton", "space", "wait 0.3"), "ball")[0][1] > 2);
        Program.Command("space");
        Assert.True(At(Program.Command("wait 0.3"), "ball")[0][1] < 4);
        Program.Command("wait 1.5");
        Program.Command("click EBoD");
        Assert.True(At(Program.Command("wait 0.3"), "ball")[0][1] > 2);
    }

    /// <summary>
    /// Losing sets the time scale to 0. Neither esc nor Continue resumes play; only r clears the
    /// game-over text.
    /// </summary>
    [Fact]
    public void FallingOffLosesTheGameUntilRestart() {
        string lost = Play("click StartButton", "wait 23");
        Assert.Contains("time scale 0,", lost);
        Shows(lost, "MainMenuCanvas GameOverText ContinueButton");
        Program.Command("esc");
        Program.Command("esc");
        string continued = Program.Command("click ContinueButton");
        Assert.Contains("time scale 0,", continued);
        Shows(continued, "MainMenuCanvas GameOverText");
        Program.Command("r");
        Shows(Program.Command("wait 0.02"), "", "MainMenuCanvas GameOverText");
    }

    [Fact]
    public void CameraKeepsItsOffsetFromTheBall() {
        string status = Play("click StartButton", "wait 2");
        float[] ball = At(status, "ball")[0], camera = At(status, "camera")[0];
        Assert.True(ball[0] > 1);
        Assert.Equal(new[] { ball[0], ball[1] + 1 }, camera);
    }

    [Fact]
    public void ScoreIsTheBallsXTruncated() {
        string status = Play("click StartButton", "wait 2.75");
        Assert.Contains("Score: " + (int)At(status, "ball")[0][0] + "\n", status);
    }

    [Fact]
    public void SpawnZoneLaysFloorsTenApartAndANewZone() {
        string status = Play("click StartButton", "wait 6");
        float[][] floors = At(status, "Floor(Clone)"), zones = At(status, "SpawnZone(Clone)");
        Assert.Equal(3, floors.Length);
        Assert.Equal(floors[0][0] + 10, floors[1][0], 1);
        Assert.Equal(floors[1][0] + 10, floors[2][0], 1);
        Assert.Equal(floors[2][0] + 10, Assert.Single(zones)[0], 1);
    }

    /// <summary>
    /// The Crate placed at x 10 triggers nothing. The ball reaching the zone lays three floors.
    /// Putting the ball back at x 8 lays no more.
    /// </summary>
    [Fact]
    public void SpawnZoneSpawnsOnceAndOnlyForThePlayer() {
        Play("click StartButton");
        GameObject.Find("Crate").transform.position = new Vector3(10, 5, 0);
        Assert.Empty(At(Program.Command("wait 1"), "Floor(Clone)"));
        Assert.Equal(3, At(Program.Command("wait 5"), "Floor(Clone)").Length);
        GameObject.Find("EBoD").transform.position = new Vector3(8, 1, 0);
        Assert.Equal(3, At(Program.Command("wait 1"), "Floor(Clone)").Length);
    }

    [Fact]
    public void FloorFallsAfterSecondsUntilFall() {
        Assert.Equal(0, At(Play("click StartButton", "wait 19.5"), "Floor")[0][1]);
        Assert.True(At(Program.Command("wait 1"), "Floor")[0][1] < -0.5);
    }

    /// <summary>
    /// After one step, the Floor lowered to y -10.5 and the clone moved to x -501 are both gone,
    /// leaving two of the three clones.
    /// </summary>
    [Fact]
    public void ObjectsBelowOrBehindTheLimitsAreDestroyed() {
        Play("click StartButton", "wait 6");
        GameObject.Find("Floor").transform.position = new Vector3(80, -10.5f, 0);
        GameObject.Find("Floor(Clone)").transform.position = new Vector3(-501, 0, 0);
        string status = Program.Command("wait 0.02");
        Assert.Empty(At(status, "Floor"));
        Assert.Equal(2, At(status, "Floor(Clone)").Length);
    }

    [Fact]
    public void ClickOnCrateLogsAndPutsParticlesThere() {
        Play("click StartButton");
        var log = new StringWriter();
        Console.SetOut(log);
        string status = Program.Command("click Crate");
        Assert.Contains("clicked", log.ToString());
        Assert.Equal(At(status, "Crate")[0], At(status, "ExplosionParticles(Clone)")[0]);
    }

    /// <summary>
    /// The final "wait 0" status equals the earlier one, so the hidden-button click and the unknown
    /// command left the game as it was.
    /// </summary>
    [Fact]
    public void UnknownCommandsAndHiddenButtonsChangeNothing() {
        string before = Play("click StartButton", "wait 1");
        Assert.Equal("RestartButton is not shown", Program.Command("click RestartButton"));
        Assert.Equal("unknown command: jump", Program.Command("jump"));
        Assert.Equal(before, Program.Command("wait 0"));
    }
}
