/*
 * Wraps the Button and Image on the same object, so callers can add click listeners, set the
 * label, and recolor the button with the CYF button colors.
 */
using UnityEngine;
using UnityEngine.UI;

public class CyfButton : MonoBehaviour {

	private Button buttonComponent;
	private Image imageComponent;
	public Text textComponent;
	// Use this for initialization
	void Awake () {
		// Both components are fetched in Awake, so the other methods work only after Awake has
		// run; textComponent is set from outside.
		buttonComponent = GetComponent<Button>();
		imageComponent = GetComponent<Image>();
	}
	
	public void addOnClickListener(UnityEngine.Events.UnityAction call)
	{
        buttonComponent.onClick.AddListener(call);
	}

	public void SetText(string text)
	{
		textComponent.text = text;
	}

	public void SetGreen()
	{
		imageComponent.color = CYF.GreenButtonColor;
	}

	public void SetRed()
	{
		imageComponent.color = CYF.RedButtonColor;
	}

	public void SetGray()
	{
		imageComponent.color = CYF.GrayButtonColor;
	}

	public string GetText()
	{
		return textComponent.text;
	}

	public Button GetButtonComponent()
	{
		return buttonComponent;
	}

	public Image GetImageComponent()
	{
		return imageComponent;
	}
}
