/*
 * Screen script for the ad data policy page. Three buttons open external policy pages in the
 * browser, one flips the saved non-personalized-ads setting, and one returns to the menu. The
 * toggle button's colour and label come from the stored setting, both on Start and after each
 * toggle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DataPolicy : MonoBehaviour {
    public CyfButton toggleNpaButton;

	private void Start() {
        UpdateNPAButton();
    }

    public void AdMob_MoreInfo() {
        Application.OpenURL("https://policies.google.com/technologies/partner-sites");
    }
    
    public void AdMob_PrivacyPolicy() {
        Application.OpenURL("https://policies.google.com/technologies/ads");
    }
    
    public void AdMob_OptOut() {
        Application.OpenURL("https://adssettings.google.com/authenticated");
    }

	/// <summary>
	/// Flips the flag, writes the settings file, then redraws the button from the new value.
	/// </summary>
	public void AdMob_ToggleNPA() {
        Database.instance.settings.nonPersonalizedAds = !Database.instance.settings.nonPersonalizedAds;
        Database.instance.saveSettings();
        UpdateNPAButton();
    }

    public void GoToMenu() {
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Red with "OFF" while non-personalized ads are chosen, otherwise green with "ON".
    /// </summary>
    private void UpdateNPAButton() {
        if (Database.instance.settings.nonPersonalizedAds) {
            toggleNpaButton.SetRed();
            toggleNpaButton.SetText("Personalized ads: OFF");
        } else {
            toggleNpaButton.SetGreen();
            toggleNpaButton.SetText("Personalized ads: ON");
        }
    }
}
