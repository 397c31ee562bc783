/*
 * The "got it" button clears and saves the firstRun setting, hides the window, then has the main
 * menu show the GDPR consent.
 */
using UnityEngine;
using UnityEngine.UI;

public class FirstRunInstructionsWindow : MonoBehaviour {
    public Button gotItButton;

	// Use this for initialization
	private void Start () {
        gotItButton.onClick.AddListener(onGotItClicked);
	}

    private void onGotItClicked() {
        Database.instance.settings.firstRun = false;
        Database.instance.saveSettings();
        GetComponent<CyfWindow>().HideWindow();
        MainMenuController.instance.ShowGDPRConsent();
    }
}
