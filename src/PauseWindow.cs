/*
 * Window subclass that only holds references to its quit, restart and resume buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 

public class PauseWindow : CyfWindow {

    public Button quitButton;
    public Button restartButton;
    public Button resumeButton;
}
