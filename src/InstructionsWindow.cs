/*
 * Fills an instructions window with the localized title and instructions text for a game.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class InstructionsWindow : CyfWindow
{
    public Text titleText;
    public Text instructionsText;

    public Button backButton;
    public Button playButton;

    public void init(CYF.Game game)
    {
        // If this is called before the manager exists, both texts stay unchanged.
        if(LocalizationManager.instance == null) // Wait for LocalizationManager initialization
            return;

        titleText.text = LocalizationManager.instance.GetValue(game.id);
        instructionsText.text = LocalizationManager.instance.GetValue(game.instructionsKey);
    }
}
