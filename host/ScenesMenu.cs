/*
 * Builds the menu, language, challenge editor and data policy scenes. BuildMenu first creates root
 * objects holding Database, LocalizationManager and AudioManager. It then fills a canvas whose
 * MainMenuController gets one thumb for each game in CYF.games, a random-game thumb, buttons wired
 * to its methods, and windows that start hidden. The other scenes follow the same pattern: a
 * canvas, labels and buttons given localization keys, and a component whose methods the buttons
 * call. A null key is passed where a CyfButton gets its label Text afterwards.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The menu scenes: the menu, the language screen, the challenge editor and the data policy.
/// </summary>
public static partial class Scenes
{
    /// <summary>
    /// Twelve names. Each becomes a Sound with a clip of the same name and volume 1, and only jazz1
    /// loops.
    /// </summary>
    static readonly string[] menuSounds = { "jazz1", "correct", "wrong", "buttonclick", "slide", "slap", "ponginterface", "ponghit", "win1", "win2", "win3", "win4" };

    static void BuildMenu()
    {
        new GameObject("Database").AddComponent<Database>();
        new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
        new GameObject("AudioManager").AddComponent<AudioManager>().sounds = System.Array.ConvertAll(menuSounds,
            n => new Sound { name = n, clip = new AudioClip(n), volume = 1, loop = n == "jazz1" });
        RectTransform canvas = Kit.Canvas();
        MainMenuController menu = canvas.gameObject.AddComponent<MainMenuController>();
        menu.canvas = canvas;
        menu.thumbsScrollRect = Kit.UI("Thumbs", canvas, 1920, 600).AddComponent<ScrollRect>();
        foreach (CYF.Game game in CYF.games)
            Thumb(menu.thumbsScrollRect.transform, game.id, game.id == "PLATFORMS");
        // The random-game thumb comes after all the games and is never lockable.
        Thumb(menu.thumbsScrollRect.transform, "RANDOM_GAME", false);
        Kit.Button(canvas, "Language", "LANGUAGE", menu.GoToSelectLang);
        Kit.Button(canvas, "Challenges", "CHALLENGES", menu.GoToEditChallenges);
        Kit.Button(canvas, "DataPolicy", "DATA_POLICY", menu.GoToDataPolicy);
        Kit.Button(canvas, "Facebook", "FACEBOOK", menu.OpenFb);
        Kit.Button(canvas, "Twitter", "TWITTER", menu.OpenTwitter);
        // Gets no listener here; it is wired to the options window once that window exists.
        Button optionsButton = Kit.Button(canvas, "Options", "OPTIONS");

        menu.selectChallengeWindow = Window<SelectChallengeWindow>(canvas, "SelectChallengeWindow", "CHALLENGE_TITLE");
        menu.selectChallengeWindow.challengeText = Kit.Text(menu.selectChallengeWindow.transform, "Challenge");
        Kit.Button(menu.selectChallengeWindow.transform, "Play", "PLAY", menu.StartSelectedGame);
        // Back hides the same challenge window.
        Kit.Button(menu.selectChallengeWindow.transform, "Back", "BACK", menu.selectChallengeWindow.HideWindow);
        menu.quitWindow = Confirm(canvas, "QuitWindow", "QUIT_QUESTION", menu.QuitGame);

        CyfWindow options = Window<CyfWindow>(canvas, "OptionsWindow", "OPTIONS");
        optionsButton.onClick.AddListener(options.ShowWindow);
        // Passes no text key. The Label Text added next becomes the CyfButton's textComponent, and
        // OptionsWindow is handed that CyfButton.
        Button lang = Kit.Button(options.transform, "Language", null, menu.GoToSelectLang);
        CyfButton langBtn = lang.gameObject.AddComponent<CyfButton>();
        langBtn.textComponent = Kit.Text(lang.transform, "Label");
        options.gameObject.AddComponent<OptionsWindow>().langBtn = langBtn;
        Kit.Button(options.transform, "Close", "CLOSE", options.HideWindow);

        menu.gdprConsent = Window<CyfWindow>(canvas, "ConsentWindow", "GDPR_TEXT");
        // Ok has two listeners, the consent call and then HideWindow.
        Kit.Button(menu.gdprConsent.transform, "Ok", "OK", menu.GDPR_OkayConsent).onClick.AddListener(menu.gdprConsent.HideWindow);

        // This is a prefab, switched off, carrying CyfWindow and FirstRunInstructionsWindow. The
        // menu receives it through firstRunInstructionsWindowPrefab.
        GameObject firstRun = Kit.Prefab("FirstRunWindow", 800, 600);
        firstRun.SetActive(false);
        Kit.Label(firstRun.transform, "Text", "FIRST_RUN_TEXT");
        menu.firstRunInstructionsWindowPrefab = firstRun.AddComponent<CyfWindow>();
        firstRun.AddComponent<FirstRunInstructionsWindow>().gotItButton = Kit.Button(firstRun.transform, "GotIt", "GOT_IT");
    }

    /// <summary>A game thumb: its button image is the icon, its title the game id localized.</summary>
    static void Thumb(Transform parent, string id, bool lockable)
    {
        Button b = Kit.Button(parent, id);
        GameThumb t = b.gameObject.AddComponent<GameThumb>();
        t.gameId = id;
        t.lockable = lockable;
        // The icon is the button's own Image, so setting its sprite changes the thumb's look. The
        // locked sprite is held for lockable thumbs.
        t.gameIcon = b.GetComponent<Image>();
        t.gameIcon.sprite = new Sprite(id);
        t.lockedGameSprite = new Sprite("locked");
        t.gameTitle = Kit.Label(b.transform, "Title", id);
    }

    /// <summary>A hidden window with a localized text.</summary>
    static T Window<T>(Transform parent, string name, string textKey) where T : CyfWindow
    {
        // The false argument starts the 800×600 window hidden.
        GameObject w = Kit.UI(name, parent, 800, 600, false);
        Kit.Label(w.transform, "Text", textKey);
        return w.AddComponent<T>();
    }

    /// <summary>A hidden question window: Yes does the job, No hides it.</summary>
    static CyfWindow Confirm(Transform parent, string name, string textKey, UnityAction yes)
    {
        CyfWindow w = Window<CyfWindow>(parent, name, textKey);
        Kit.Button(w.transform, "Yes", "YES", yes);
        // No hides the window it belongs to.
        Kit.Button(w.transform, "No", "NO", w.HideWindow);
        return w;
    }

    static void BuildSelectLang()
    {
        RectTransform canvas = Kit.Canvas();
        Kit.Label(canvas, "Title", "SELECT_LANGUAGE");
        LangButton chinese = LangBtn(canvas, "Chinese", "chinese", "CHINESE");
        LangBtn(canvas, "English", "english", "ENGLISH");
        // Done calls ToMainMenu on the Chinese LangButton.
        Kit.Button(canvas, "Done", "DONE", chinese.ToMainMenu);
    }

    static LangButton LangBtn(Transform parent, string name, string file, string key)
    {
        LangButton l = Kit.Button(parent, name, key).gameObject.AddComponent<LangButton>();
        // Each LangButton keeps its file name, "chinese" or "english".
        l.LangFile = file;
        return l;
    }

    static void BuildEditChallenges()
    {
        RectTransform canvas = Kit.Canvas();
        Kit.Label(canvas, "Title", "EDIT_CHALLENGES");
        EditChallenges ec = canvas.gameObject.AddComponent<EditChallenges>();
        ec.challengesContainer = Kit.UI("List", canvas, 1600, 800);
        ec.challengeRowPrefab = Kit.Prefab("Row", 1600, 100);
        // The row prefab carries its own text plus Edit and Delete buttons.
        EditChallengeRow row = ec.challengeRowPrefab.AddComponent<EditChallengeRow>();
        row.challengeText = Kit.Text(row.transform, "Text");
        row.editButton = Kit.Button(row.transform, "Edit", "EDIT");
        row.deleteButton = Kit.Button(row.transform, "Delete", "DELETE");
        // Yes in each window calls the editor's DeleteCandidate or ResetChallenges; No only hides
        // it.
        ec.confirmDeleteWindow = Confirm(canvas, "DeleteWindow", "DELETE_QUESTION", ec.DeleteCandidate);
        ec.confirmResetWindow = Confirm(canvas, "ResetWindow", "RESET_QUESTION", ec.ResetChallenges);
        Kit.Button(canvas, "Add", "ADD", ec.onAddButtonClicked);
        Kit.Button(canvas, "Reset", "RESET", ec.onResetButtonClicked);
        Kit.Button(canvas, "Back", "BACK", ec.GoToMainMenu);
    }

    static void BuildDataPolicy()
    {
        RectTransform canvas = Kit.Canvas();
        Kit.Label(canvas, "Text", "DATA_POLICY_TEXT");
        DataPolicy dp = canvas.gameObject.AddComponent<DataPolicy>();
        // Passes no text key; the Label added below is handed to the CyfButton.
        Button npa = Kit.Button(canvas, "Npa", null, dp.AdMob_ToggleNPA);
        dp.toggleNpaButton = npa.gameObject.AddComponent<CyfButton>();
        dp.toggleNpaButton.textComponent = Kit.Text(npa.transform, "Label");
        Kit.Button(canvas, "MoreInfo", "MORE_INFO", dp.AdMob_MoreInfo);
        Kit.Button(canvas, "PrivacyPolicy", "PRIVACY_POLICY", dp.AdMob_PrivacyPolicy);
        Kit.Button(canvas, "OptOut", "OPT_OUT", dp.AdMob_OptOut);
        Kit.Button(canvas, "Back", "BACK", dp.GoToMenu);
    }
}
