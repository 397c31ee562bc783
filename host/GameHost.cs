/*
 * Drives a game from text commands. Start registers all scene builders, creates the data
 * directory, points Application.persistentDataPath at it, seeds Random if a seed is given, loads
 * the named scene and runs one frame. Do splits each line into a command word and an argument.
 * Before any input command it lets waiting Starts run, then passes the input on through Input, a
 * Button or the open TouchScreenKeyboard and runs a frame. Find and Show read whatever scene is
 * loaded: Find follows a path of names through the active objects, and Show prints that tree.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: registers the scenes, loads the first one and runs frames on typed
/// commands. The command loop and the tests drive this same class.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Created on Start and used as Application.persistentDataPath, so saved data goes here.
    /// </summary>
    readonly string dataDir;
    readonly int? seed;

    public GameHost(string dataDir, int? seed)
    {
        this.dataDir = dataDir;
        this.seed = seed;
    }

    public void Start(string scene)
    {
        Scenes.RegisterAll();
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir;
        // Seeding comes before the scene loads, so anything the scene's setup draws from Random
        // repeats between runs.
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        Engine.LoadSceneNow(scene);
        Engine.RunFrame();
    }

    /// <summary>Runs one command; false once the game quits or on quit.</summary>
    public bool Do(string line)
    {
        // With a limit of 2, everything after the first space stays one argument: "type hello
        // world" gives "type" and "hello world". An empty line gives "", which the switch ignores.
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // Input reaches the scene after every Start that waits, as in the engine.
        if (System.Array.IndexOf(new[] { "click", "key", "touch", "release", "type", "cancel" }, words[0]) >= 0) Engine.RunStarts();
        switch (words[0])
        {
            case "": break;
            case "show": Engine.Output.Write(Show()); break;
            case "click":
                // A missing path or an object without a Button gives null here, so the host prints
                // a message and does not throw.
                Button button = Find(arg)?.GetComponent<Button>();
                if (button == null) Engine.Print("host", "no button at " + arg);
                else if (!button.Click()) Engine.Print("host", arg + " cannot be clicked");
                // The frame runs even when the click failed.
                Engine.RunFrame();
                break;
            case "key":
                // Matching ignores case, so "space" and "Space" both name KeyCode.Space.
                if (Enum.TryParse(arg, true, out KeyCode key)) Input.PressKey(key); else Engine.Print("host", "unknown key " + arg);
                Engine.RunFrame();
                break;
            case "touch":
                // The argument is "id x y": "touch 0 100 540" puts finger 0 at (100, 540). A
                // missing part or a non-number throws out of Do.
                string[] p = arg.Split(' ');
                Input.SetTouch(int.Parse(p[0]), new Vector2(Num(p[1]), Num(p[2])));
                Engine.RunFrame();
                break;
            case "release": Input.ReleaseTouch(int.Parse(arg)); Engine.RunFrame(); break;
            case "type":
            case "cancel":
                // Both commands need a keyboard that is already open; type finishes it with the
                // argument as its text.
                if (TouchScreenKeyboard.Active == null) Engine.Print("host", "no keyboard is open");
                else if (words[0] == "type") TouchScreenKeyboard.Active.Finish(arg);
                else TouchScreenKeyboard.Active.Cancel();
                Engine.RunFrame();
                break;
            case "wait": Engine.Wait(Num(arg)); break;
            case "frames": Engine.Frames(int.Parse(arg)); break;
            // Returns at once, without checking QuitRequested.
            case "quit": return false;
            default: Engine.Print("host", "unknown command " + words[0]); break;
        }
        // Any other command returns false once the game has asked to quit, and that ends the input
        // loop.
        return !Application.QuitRequested;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same under every locale.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Names from a root down, '/' between them; Name#2 is the third active sibling of that name.</summary>
    public GameObject Find(string path)
    {
        IEnumerable<GameObject> level = Engine.Roots;
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            string[] np = part.Split('#');
            int index = np.Length > 1 ? int.Parse(np[1]) : 0;
            // Inactive objects are skipped and do not count toward the index. An index past the
            // last match gives null.
            found = level.Where(g => g.activeInHierarchy && g.name == np[0]).ElementAtOrDefault(index);
            if (found == null) return null;
            level = found.transform.Cast<Transform>().Select(t => t.gameObject);
        }
        return found;
    }

    /// <summary>Each active object, indented, with its text, image colour, an unclickable button marked and a game's state.</summary>
    public string Show()
    {
        var sb = new StringBuilder();
        foreach (GameObject g in Engine.Roots.ToArray()) Show(g, 0, sb);
        return sb.ToString();
    }

    /// <summary>
    /// "alpha" is added only below 0.995: 0.5 prints " alpha 0.50", while fully opaque prints
    /// nothing.
    /// </summary>
    static string Alpha(Color c) => c.a < 0.995f ? " alpha " + c.a.ToString("0.00", CultureInfo.InvariantCulture) : "";

    static void Show(GameObject g, int depth, StringBuilder sb)
    {
        // An inactive object is left out along with all its children.
        if (!g.activeInHierarchy) return;
        sb.Append(' ', depth * 2).Append(g.name);
        if (g.GetComponent<Text>() is Text text && text != null)
            sb.Append(" \"").Append(text.text).Append('"').Append(text.color == Color.white ? "" : " " + text.color.ToHex());
        if (g.GetComponent<Image>() is Image image && image != null)
            sb.Append(' ').Append(image.enabled ? image.color.ToHex() + Alpha(image.color) + (image.sprite != null ? " " + image.sprite.name : "") : "(no image)");
        if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite && sprite != null && sprite.enabled)
            sb.Append(" sprite ").Append(sprite.color.ToHex() + Alpha(sprite.color));
        if (g.GetComponent<Button>() is Button button && button != null && (!button.interactable || !button.enabled))
            sb.Append(" (cannot be clicked)");
        if (g.GetComponent<CYFGame>() is CYFGame game && game != null)
            sb.Append(" [").Append(game.GetState()).Append(']');
        sb.Append('\n');
        foreach (Transform child in g.transform) Show(child.gameObject, depth + 1, sb);
    }
}
