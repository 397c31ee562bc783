/*
 * Tweens this GameObject's Image colour from its colour at Start to the to parameter.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorToImage : jjAction
{

	private Color from;
	private Color to;

	private Image imageComponent;

	void Start()
	{
		imageComponent = gameObject.GetComponent<Image>();
		from = imageComponent.color;

		to = (Color) getParam("to");

		onProtectedUpdateCallback = new FloatCallback(this.protectedUpdate);
	}

	private void protectedUpdate(float alpha)
	{
		// Lerp clamps alpha to 0..1, so the colour never goes past either end.
		imageComponent.color = Color.Lerp(from, to, alpha);
	}

}
