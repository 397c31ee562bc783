/*
 * A menu tile that opens a game when clicked, or, while lockable and the fbLiked setting is false,
 * shows a locked icon and a localized title. Clicking a locked tile sets and saves fbLiked,
 * restores the saved icon and title, and calls OpenFb. Any other click selects the challenge by
 * gameId.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameThumb : MonoBehaviour
{
    public Text gameTitle;
    private string originalGameTitle;

    public Image gameIcon;
    public Sprite lockedGameSprite;
    public Sprite originalGameSprite;

    public string gameId; // Game class' ID (their CYF.Game.id)
    public bool lockable; // Whether this should be locked until the user likes our fanpage

    private Button buttonComponent;

    private void Start()
    {
        buttonComponent = GetComponent<Button>();
        buttonComponent.onClick.AddListener(onClick);

        if(lockable && !Database.instance.settings.fbLiked)
        {
            // These are saved only when the tile is locked, so that a later click can put the real
            // icon and title back.
            originalGameSprite = gameIcon.sprite;
            originalGameTitle = gameTitle.text;
            gameIcon.sprite = lockedGameSprite;
            gameTitle.text = LocalizationManager.instance.GetValue("LOCKED_GAME");
        }
    }

    private void onClick()
    {
        if(lockable && !Database.instance.settings.fbLiked) // Game is lockable and we haven't liked the page
        {
            Database.instance.settings.fbLiked = true;
            Database.instance.saveSettings();
            gameIcon.sprite = originalGameSprite;
            gameTitle.text = originalGameTitle;
            MainMenuController.instance.OpenFb();
        }
        else
            MainMenuController.instance.SelectChallenge(gameId);
    }
}
