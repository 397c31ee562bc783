/*
 * Builds scene objects in code: every helper starts from UI, which makes a GameObject with a
 * RectTransform of the given size under a parent, and the others add components to it. GameKit
 * uses these helpers to assemble a game scene. Its constructor makes a canvas with a score row and
 * a turn row. Attach then builds three window prefabs under Engine.PrefabHolder and adds the game
 * component T, giving it the canvas, the prefabs and both systems.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Helpers that build scene objects in code, as a scene file would hold them.
/// </summary>
public static class Kit
{
    public static GameObject UI(string name, Transform parent, float w = 100, float h = 100, bool active = true)
    {
        var g = new GameObject(name);
        // Passing false keeps the local position, rotation and scale, so the object starts at its
        // parent's origin at its own scale.
        g.transform.SetParent(parent, false);
        g.AddComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        g.SetActive(active);
        return g;
    }

    public static Text Text(Transform parent, string name, string text = "")
    {
        // Every Text gets a 400 by 80 rect, whatever it holds.
        Text t = UI(name, parent, 400, 80).AddComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>A text whose LocalizedText sets it from the key when it wakes.</summary>
    public static Text Label(Transform parent, string name, string key)
    {
        Text t = Text(parent, name);
        // The text stays empty here and LocalizedText fills it from the key.
        t.gameObject.AddComponent<LocalizedText>().key = key;
        return t;
    }

    public static Button Button(Transform parent, string name, string labelKey = null, UnityAction onClick = null)
    {
        GameObject g = UI(name, parent, 300, 100);
        g.AddComponent<Image>();
        Button b = g.AddComponent<Button>();
        // The label becomes a child named "Label", so the button's own object holds only the Image
        // and the Button.
        if (labelKey != null) Label(g.transform, "Label", labelKey);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    /// <summary>An object kept out of the scene, for Instantiate: it never wakes itself.</summary>
    public static GameObject Prefab(string name, float w = 100, float h = 100) => UI(name, Engine.PrefabHolder.transform, w, h);

    /// <summary>
    /// A root object with no parent, sized as a 1920 by 1080 screen.
    /// </summary>
    public static RectTransform Canvas() => (RectTransform)UI("Canvas", null, 1920, 1080).transform;

    public static GameKit GameScene() => new GameKit();
}

/// <summary>
/// The common part of a game scene: a canvas scaled to world units (10 units tall), the score and
/// turn systems, and the game's three window prefabs.
/// </summary>
public class GameKit
{
    public Transform Canvas;
    public ScoreSystem Score;
    public TurnSystem Turn;

    public GameKit()
    {
        Canvas = Kit.Canvas();
        // 10 / 1080 is about 0.00926, so the 1080-pixel height spans 10 world units and the
        // 1920-pixel width about 17.8.
        Canvas.localScale = Vector3.one * (10f / 1080f);
        GameObject score = Kit.UI("Score", Canvas, 1920, 100);
        Score = score.AddComponent<ScoreSystem>();
        Score.blueScoreText = Kit.Text(score.transform, "BlueScore");
        Score.redScoreText = Kit.Text(score.transform, "RedScore");
        GameObject turn = Kit.UI("Turn", Canvas, 1920, 100);
        Turn = turn.AddComponent<TurnSystem>();
        // Each indicator is a 100 by 100 image in the player's colour, and TurnSystem switches
        // them on and off.
        Turn.blueTurnIndicator = Indicator(turn.transform, "BlueTurn", CYF.BlueColor);
        Turn.redTurnIndicator = Indicator(turn.transform, "RedTurn", CYF.RedColor);
    }

    static GameObject Indicator(Transform parent, string name, Color color)
    {
        GameObject g = Kit.UI(name, parent);
        g.AddComponent<Image>().color = color;
        return g;
    }

    /// <summary>The object "Game" holding the game, wired to the canvas, windows and systems.</summary>
    public T Attach<T>() where T : CYFGame
    {
        GameObject iw = Kit.Prefab("InstructionsWindow", 1400, 900);
        InstructionsWindow instructions = iw.AddComponent<InstructionsWindow>();
        instructions.titleText = Kit.Text(iw.transform, "Title");
        instructions.instructionsText = Kit.Text(iw.transform, "Text");
        instructions.backButton = Kit.Button(iw.transform, "Back", "BACK");
        instructions.playButton = Kit.Button(iw.transform, "Play", "PLAY");

        GameObject pw = Kit.Prefab("PauseWindow", 1000, 800);
        // Instantiate copies the active state, so pause windows start hidden while instructions
        // windows start shown.
        pw.SetActive(false);
        PauseWindow pause = pw.AddComponent<PauseWindow>();
        Kit.Label(pw.transform, "Title", "PAUSED");
        pause.quitButton = Kit.Button(pw.transform, "Quit", "QUIT");
        pause.restartButton = Kit.Button(pw.transform, "Restart", "RESTART");
        pause.resumeButton = Kit.Button(pw.transform, "Resume", "RESUME");

        GameObject gw = Kit.Prefab("GameOverWindow", 1400, 900);
        gw.SetActive(false);
        GameOverWindow over = gw.AddComponent<GameOverWindow>();
        over.winnerText = Kit.Text(gw.transform, "Winner");
        over.challengeText = Kit.Text(gw.transform, "Challenge");
        over.okButton = Kit.Button(gw.transform, "Ok", "OK");

        // The game object covers the whole canvas and comes after the score and turn rows among
        // the canvas's children.
        T game = Kit.UI("Game", Canvas, 1920, 1080).AddComponent<T>();
        game.canvas = Canvas;
        game.instructionsWindowPrefab = iw;
        game.pauseWindowPrefab = pw;
        game.gameOverWindowPrefab = gw;
        game.scoreSystem = Score;
        game.turnSystem = Turn;
        return game;
    }
}
