/*
 * Base scene controller for a minigame. Awake builds the instructions, pause and game-over windows
 * under canvas, wires their buttons, and then calls the virtual hooks that subclasses override.
 * The state field moves from INSTRUCTIONS to INGAME when Play is pressed, switches between INGAME
 * and PAUSE on Escape or the pause window's buttons, and ends at GAMEOVER through Win. The static
 * currentGame must be set before the scene loads, because the instructions window and the restart
 * button both read it. Each exit button calls LogPlayedGame before it loads a scene.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CYFGame : MonoBehaviour
{
    public enum GameState { INSTRUCTIONS, COUNTDOWN, INGAME, PAUSE, GAMEOVER }

    GameState state;

    public static CYFGame baseInstance;
    public static CYF.Game currentGame;
    public static string currentChallenge;
    public GameObject instructionsWindowPrefab;
    public GameObject pauseWindowPrefab;
    public GameObject gameOverWindowPrefab;

    InstructionsWindow instructionsWindow;
    PauseWindow pauseWindow;
    GameOverWindow gameOverWindow;
	
    public Transform canvas;
	
    public ScoreSystem scoreSystem;
    public TurnSystem turnSystem;

    DateTime gameStartTime;

    // Use this for initialization
    void Awake()
    {
        // A previous controller still held in the static field is destroyed, so baseInstance
        // refers to this scene's controller.
        if (baseInstance != null)
        {
            Destroy(baseInstance.gameObject);
        }
        baseInstance = this;
        state = GameState.INSTRUCTIONS;
        // The windows are built before onAwake so subclass code can rely on them. canvas and the
        // three prefabs must already be set, because Instantiate parents each window under canvas.
        initInstructionsWindow();
        initPauseWindow();
        initGameOverWindow();

        // Starts a jjAction on this object that drives AudioManager.setBgMusicVolumeS, adjusting
        // the background music volume as the scene opens.
        jjAction.Add(gameObject, jjAction.ValueFromTo(1, 0.3f, 1, AudioManager.setBgMusicVolumeS));

        // LogPlayedGame measures from this point, so time spent on the instructions screen is
        // included.
        gameStartTime = System.DateTime.Now;

        onAwake();

        try
        {
            AdManager.RequestInterstitialStatic();
        }
        catch (Exception) { } //Not all games will have AdManager
    }
	
	// Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // TogglePause decides from state, so Escape does nothing on the instructions or
            // game-over screens.
            TogglePause();
        }
        // The subclass hook runs every frame in every state, so subclasses check IsIngame
        // themselves.
        onUpdate();
    }

    void LogPlayedGame(string reason)
    {
        // TotalSeconds is the whole elapsed time, not only the 0..59 seconds component.
        int playedTime = (int)DateTime.Now.Subtract(gameStartTime).TotalSeconds;
    }

    void initInstructionsWindow()
    {
        instructionsWindow = Instantiate(instructionsWindowPrefab, canvas).GetComponent<InstructionsWindow>();
        instructionsWindow.init(currentGame);

        instructionsWindow.backButton.onClick.AddListener(onBackButtonInstructionsWindow);
        instructionsWindow.playButton.onClick.AddListener(onPlayButtonInstructionsWindow);        
    }

    void initPauseWindow()
    {
        pauseWindow = Instantiate(pauseWindowPrefab, canvas).GetComponent<PauseWindow>();
        pauseWindow.quitButton.onClick.AddListener(onQuitButtonPauseWindow);
        pauseWindow.restartButton.onClick.AddListener(onRestartButtonPauseWindow);
        pauseWindow.resumeButton.onClick.AddListener(onResumeButtonPauseWindow);
    }

    void initGameOverWindow()
    {
        gameOverWindow = Instantiate(gameOverWindowPrefab, canvas).GetComponent<GameOverWindow>();
        gameOverWindow.okButton.onClick.AddListener(onOkayButtonGameOverWindow);
    }

    void onBackButtonInstructionsWindow()
    {
        LogPlayedGame("instructions_quit");
        SceneManager.LoadScene("Menu");
    }

    void onPlayButtonInstructionsWindow()
    {
        instructionsWindow.HideWindow();
        // The state switches before onPlay, so the hook already sees IsIngame as true.
        state = GameState.INGAME;
        onPlay();
    }

    void onQuitButtonPauseWindow()
    {
        LogPlayedGame("pause_quit");
        SceneManager.LoadScene("Menu");
    }

    void onRestartButtonPauseWindow()
    {
        LogPlayedGame("pause_restart");
        // Reloads the scene named by currentGame, so a restart begins again from Awake with the
        // instructions window.
        SceneManager.LoadScene(currentGame.gameScene);
    }

    void onResumeButtonPauseWindow()
    {
        Unpause();
    }

    void onOkayButtonGameOverWindow()
    {
        LogPlayedGame("game_over");

        AdManager.ShowInterstitialStatic();
        
        SceneManager.LoadScene("Menu");
    }

    public void Win(CYF.Player player, float delay = 2)
    {
        // GAMEOVER is set at once, so IsIngame turns false and Escape stops pausing while the
        // window waits delay seconds. onGameOver runs right away, before the window appears.
        state = GameState.GAMEOVER;
        gameOverWindow.setWinner(player);

        jjAction.Add(gameObject, jjAction.Wait(delay).setOnComplete(showGameOverWindow));
        onGameOver();
    }

    void showGameOverWindow()
    {
        gameOverWindow.ShowWindow();
        // Integer Range excludes its upper bound, so this picks one of win1 to win4.
        int index = UnityEngine.Random.Range(1, 5);
        AudioManager.playSoundS("win" + index);
    }

    public void Pause()
    {
        // The activeSelf check also blocks pausing while the window is still active, for example
        // while its hide animation plays before deactivation.
        if (state != GameState.PAUSE && !pauseWindow.gameObject.activeSelf)
        {
            state = GameState.PAUSE;
            pauseWindow.ShowWindow();
            onPause();
        }
    }

    public void Unpause()
    {
        // Resume is ignored while the pause window reports a stored action, so a click during an
        // animation does not start a hide on top of it.
        if (state == GameState.PAUSE && !pauseWindow.isActionActive())
        {
            state = GameState.INGAME;
            pauseWindow.HideWindow();
            onResume();
        }
    }

    /// <summary>
    /// Acts only from PAUSE or INGAME; in any other state the call does nothing.
    /// </summary>
    public void TogglePause()
    {
        if (state == GameState.PAUSE)
        {
            // In this case the game is paused. Unpasue
            Unpause();
        }
        else if (state == GameState.INGAME)
        {
            // Game is running, pause
            Pause();
        }
    }

    public GameState GetState()
    {
        return state;
    }

    public bool IsIngame()
    {
        return state == GameState.INGAME;
    }

    /// <summary>
    /// Empty hooks for subclasses. onAwake ends Awake after the windows exist, onPlay follows the
    /// Play button, onPause and onResume follow the state change, onGameOver runs inside Win, and
    /// onUpdate ends each Update.
    /// </summary>
    virtual protected void onAwake() { }
    virtual protected void onPlay() { }
    virtual protected void onPause() { }
    virtual protected void onResume() { }
    virtual protected void onGameOver() { }
    virtual protected void onUpdate() { }
}
