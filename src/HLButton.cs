/*
 * One higher/lower answer button whose Image colour shows its state. Select tints it orange and
 * marks it selected, and the blink methods flash green or red before Deselect returns it to white
 * and unselected. The selected flag stays true for the whole blink, which HigherLower uses to
 * ignore further presses until the animation ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class HLButton : MonoBehaviour
{
    static Color selectedColor = CYF.HexToColor("FFA500");
    static Color correctColor = CYF.GreenButtonColor;
    static Color wrongColor = CYF.RedButtonColor;

    private Image imageComponent;
    private Button buttonComponent;
    private bool selected;

    private void Start () {
        imageComponent = GetComponent<Image>();
        buttonComponent = GetComponent<Button>();
    }

    /// <summary>
    /// Needs Start to have already cached the Button component.
    /// </summary>
    public void SetOnClickListener(UnityEngine.Events.UnityAction call)
    {
        buttonComponent.onClick.AddListener(call);
    }

    public void Select()
    {
        imageComponent.color = selectedColor;
        selected = true;
    }

    public void Deselect()
    {
        selected = false;
        imageComponent.color = Color.white;
    }

    public bool IsSelected()
    {
        return selected;
    }

    public void BlinkCorrect()
    {
        imageComponent.color = Color.white;
    // Ping-pongs toward the colour over 0.2 s per leg, and white is set first so each blink starts
    // from the same base.
    jjAction
            .AddAction(gameObject, jjAction
                       .ColorToImage(correctColor, 0.2f, jjAction.EaseType.Smooth)
                       .setRepeatType(jjAction.RepeatType.FinitePingPong)
                       .setRepetitions(3)
                       .setOnComplete(Deselect));
    }

    public void BlinkWrong()
    {
        imageComponent.color = Color.white;
    jjAction
            .AddAction(gameObject, jjAction
                       .ColorToImage(wrongColor, 0.2f, jjAction.EaseType.Smooth)
                       .setRepeatType(jjAction.RepeatType.FinitePingPong)
                       .setRepetitions(2)
                       .setOnComplete(Deselect));
    }

}
