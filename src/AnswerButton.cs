/*
 * An answer choice button that passes itself to MathWars.instance.checkAnswer when clicked, so the
 * checker can read its value and player. Its state field and background color change together:
 * reset restores a clickable button in the owning player's color, while the correct and wrong
 * states lock it and recolor it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnswerButton : MonoBehaviour {

	public enum AnswerButtonState {CLICKABLE, UNCLICKABLE, CORRECT, WRONG};
    public AnswerButtonState currentState;

	//colors
	private static Color COLOR_CORRECT = CYF.HexToColor( "7aa740" );
	/// <summary>
	/// Static, so each hex string is parsed once and shared by every button.
	/// </summary>
	private static Color COLOR_WRONG = CYF.HexToColor( "838384" );
	private static Color COLOR_BLUE_ORIGINAL = CYF.HexToColor( "408AFF" );
	private static Color COLOR_RED_ORIGINAL = CYF.HexToColor( "E64545" );


	private Button buttonComponent;
	private Image imageComponent;

	public CYF.Player player;	//the player 
	public Text answerValueText;
	private int answerValue;
	
	void Awake () {
        imageComponent = this.GetComponent<Image>();
		buttonComponent = this.GetComponent<Button>();
		buttonComponent.onClick.AddListener(onClick);
	}
	
	void onClick() {
        MathWars.instance.checkAnswer(this);
	}

	public void setAnswerValue(int value) {
		answerValue = value;
		// Concatenating with an empty string turns the integer into its decimal text, so 12 shows
		// as "12".
		answerValueText.text = value + "";
	} 

	public int getAnswerValue() {
		return answerValue;
	}
	
	public void reset() {
        currentState = AnswerButtonState.CLICKABLE;
        buttonComponent.enabled = true;
		setToOriginalColor();
	}
	
	public void setUnclickableState() {
        currentState = AnswerButtonState.UNCLICKABLE;
        // Only the Button component is disabled, so clicks stop while the image keeps its current
        // color.
        buttonComponent.enabled = false;
	}

	/// <summary>
	/// Turns the color green
	/// </summary>
	public void setCorrectState() {
        currentState = AnswerButtonState.CORRECT;
		buttonComponent.enabled = false;
		imageComponent.color = COLOR_CORRECT;
	}
	
	public void setWrongState() {
		currentState = AnswerButtonState.WRONG;
		buttonComponent.enabled = false;
		imageComponent.color = COLOR_WRONG;
	}

	public void setPlayer(CYF.Player player) {
		this.player = player;
		setToOriginalColor ();
	}

	private void setToOriginalColor() {
		// Any player other than BLUE gets the red color.
		if (player == CYF.Player.BLUE) {
			imageComponent.color = COLOR_BLUE_ORIGINAL;
		} else {
			imageComponent.color = COLOR_RED_ORIGINAL;
		}
	}

    public AnswerButtonState getState()
    {
        return currentState;
    }
}
