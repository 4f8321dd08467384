// The host's part, which the Unity editor and player would do: builds the two scenes in code, wires the
// menu buttons to GameManagerScript, reads typed commands, plays frames and prints what a player would see.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
    static readonly Dictionary<string, KeyCode> Keys = new Dictionary<string, KeyCode> {
        ["space"] = KeyCode.Space, ["r"] = KeyCode.R, ["esc"] = KeyCode.Escape,
        ["p"] = KeyCode.P, ["+"] = KeyCode.KeypadPlus, ["-"] = KeyCode.KeypadMinus,
    };

    // Each button's On Click, as the scene would wire it.
    static readonly Dictionary<string, string> Buttons = new Dictionary<string, string> {
        ["StartButton"] = "StartNextGameLevel", ["ContinueButton"] = "ContinueGame", ["ConfigButton"] = "ShowConfigMenu",
        ["RestartButton"] = "RestartScene", ["QuitButton"] = "QuitGame", ["BackButton"] = "ShowMainMenu",
    };

    /// <summary>
    /// Reads commands until the engine reports a quit or standard input ends, printing the status
    /// after each one.
    /// </summary>
    public static void Main() {
        Console.WriteLine(Start());
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null) {
            Console.WriteLine(Command(line));
        }
    }

    // Loads the title scene and plays its first frame.
    public static string Start() {
        // Scene 0 is the title menu without the level, and scene 1 is the playable level; both
        // builders are set before scene 0 is loaded.
        Engine.Scenes[0] = () => Menus(false);
        Engine.Scenes[1] = Level;
        SceneManager.LoadScene(0);
        Engine.Frame();
        return Status();
    }

    // One command a line: a key, "click NAME" or "wait SECONDS"; returns the status after it.
    public static string Command(string line) {
        // The split is at the first space only, so "click Main Camera" gives the name "Main
        // Camera" whole.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        // Keys are matched against the whole trimmed line, so "space" presses Space but "space
        // now" is an unknown command.
        if (Keys.TryGetValue(line.Trim(), out KeyCode key)) {
            Engine.Keys.Add(key);
            Engine.Frame();
        } else if (words[0] == "click" && GameObject.Find(arg) is GameObject shown) {
            // Menu buttons call their wired method on the manager; any other object, such as the
            // crate, is clicked by sending it OnMouseUpAsButton.
            if (Buttons.TryGetValue(arg, out string method)) {
                GameObject.Find("GameManagerObject").SendMessage(method);
            } else {
                shown.SendMessage("OnMouseUpAsButton");
            }
            Engine.Frame();
        } else if (words[0] == "wait" && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) {
            // The number of frames is seconds divided by the engine step and rounded, so with a
            // 0.02 step "wait 1" plays 50 frames; a zero or negative time plays none.
            for (int i = 0; i < Math.Round(seconds / Engine.Step); i++) {
                Engine.Frame();
            }
        } else {
            // Failed commands return only this message, with no status line.
            return words[0] == "click" ? arg + " is not shown" : "unknown command: " + line;
        }
        return Status();
    }

    static string Status() {
        GameObject ball = GameObject.Find("EBoD"), camera = GameObject.Find("Main Camera"), score = GameObject.Find("ScoreText");
        string status = "scene " + SceneManager.GetActiveScene().buildIndex + ", time scale " + Time.timeScale.ToString("0.##", CultureInfo.InvariantCulture);
        // Only the level has the ball, and it also builds the camera and the score text, so those
        // lookups are used only inside this check.
        if (ball) {
            status += ", ball " + At(ball) + ", camera " + At(camera) + ", " + score.GetComponent<Text>().text;
        }
        // Menus and their children stand still; the objects of the world show where they are.
        return status + "\nshown: " + string.Join("; ", Engine.Objects.Where(o => o.activeInHierarchy)
            .Select(o => o.parent == null && !o.name.EndsWith("Canvas") ? o.name + " " + At(o) : o.name));
    }

    /// <summary>
    /// Formats x and y to two decimals, so a position of (0, 2) prints as "(0.00, 2.00)".
    /// </summary>
    static string At(GameObject obj) =>
        string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", obj.transform.position.x, obj.transform.position.y);

    static void Menus(bool level) {
        Engine.Add(new GameObject("GameManagerObject", new GameManagerScript()));
        GameObject mainMenu = Engine.Add(new GameObject("MainMenuCanvas"));
        // The title menu takes the first five names, and only the level also gets GameOverText.
        foreach (string name in new[] { "StartButton", "ContinueButton", "ConfigButton", "RestartButton", "QuitButton", "GameOverText" }.Take(level ? 6 : 5)) {
            Engine.Add(new GameObject(name) { parent = mainMenu });
        }
        // The config canvas is added first inside the initializer so that the back button can hang
        // under it.
        Engine.Add(new GameObject("BackButton") { parent = Engine.Add(new GameObject("ConfigMenuCanvas")) });
    }

    static void Level() {
        Menus(true);
        // Unity's forces are in newtons over a 0.02 s step: the ball of mass 1 needs larger pushes than the defaults.
        Engine.Add(Box("EBoD", 0, 1, 1, 1, new Collider(), new Rigidbody(), new EBoDController { startingForceX = 100, jumpForceY = 350 })).tag = "Player";
        // The camera starts above and behind the ball's spawn point.
        Engine.Add(new GameObject("Main Camera", new CameraController())).transform.position = new Vector3(0, 2, -10);
        Engine.Add(new GameObject("ScoreText", new Text()) { parent = Engine.Add(new GameObject("GameCanvas", new GameCanvasScoreScript())) });
        // The first zone's spawnFloor can only point to itself once it exists. This floor and zone
        // are never added to the engine: they are only referenced by the zone added below.
        GameObject floor = Floor(0, 10), zone = Zone(0, floor, null);
        zone.GetComponent<SpawnZoneScript>().spawnFloor = zone;
        Engine.Add(Floor(80, 170));
        Engine.Add(Zone(10, floor, zone));
        // The crate sits behind the ball's start, and "click Crate" reaches it through
        // OnMouseUpAsButton.
        Engine.Add(Box("Crate", -3, 1, 1, 1, new Collider(), new Rigidbody(), new ExplodeOnClick { explosionParticles = new GameObject("ExplosionParticles") }));
    }

    static GameObject Floor(float x, float width) => Box("Floor", x, 0, width, 1, new Collider(), new FallDownAfterX(), new DeleteOnPosition());

    /// <summary>
    /// A trigger collider lets the ball pass through the zone.
    /// </summary>
    static GameObject Zone(float x, GameObject floor, GameObject next) =>
        Box("SpawnZone", x, 1.5f, 2, 2, new Collider { isTrigger = true }, new SpawnZoneScript { floorArray = new[] { floor }, floorsToSpawn = 3, spawnFloor = next });

    /// <summary>
    /// Every box stands at z 0 with a depth scale of 4; only x, y, width and height vary.
    /// </summary>
    static GameObject Box(string name, float x, float y, float width, float height, params Component[] parts) {
        var box = new GameObject(name, parts);
        box.transform.position = new Vector3(x, y, 0);
        box.transform.localScale = new Vector3(width, height, 4);
        return box;
    }
}
