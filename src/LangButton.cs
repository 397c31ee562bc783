/*
 * Language-picker button. Each button holds a resource file name in LangFile, and the static
 * SelectedLangButton keeps at most one button highlighted green. Start wires up the click and
 * preselects the button that matches the saved language. ToMainMenu saves the chosen language,
 * reloads localization and opens the Menu scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class LangButton : MonoBehaviour
{

    // Trong: Variables
    static LangButton SelectedLangButton;
    Image ImageComponent;
    Button ButtonComponent;

    // Pub: Variables
    public string LangFile;

    // Methods

    // Trong
    void Start()
    {
        ImageComponent = GetComponent<Image>();
        ButtonComponent = GetComponent<Button>();

        ButtonComponent.onClick.AddListener(Select);

        if (Database.instance.settings.lang.Equals(LangFile))
        {
            Select();
        }

    }

    void Select()
    {

        // The selection is static, so it is shared by every button, and turning one green first
        // resets the previous one to white.
        if (SelectedLangButton != null)
        {
            SelectedLangButton.Deselect();
        }

        SelectedLangButton = this;

        ImageComponent.color = CYF.GreenButtonColor; // Turn the button green

    }

    void Deselect()
    {

        ImageComponent.color = Color.white;
    }

    // Pub

    public void ToMainMenu()
    {
        // Reads the static selection, so a button must have been selected before this is called.
        Database.instance.settings.lang = SelectedLangButton.LangFile;
        Database.instance.settings.langSelected = true;
        Database.instance.saveSettings();
        LocalizationManager.instance.LoadFile("Langs/" + Database.instance.settings.lang);
        SceneManager.LoadScene("Menu");
    }

}
