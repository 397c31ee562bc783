/*
 * Tweens a colour between the from and to parameters and passes each step to the onColorUpdate
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorFromTo : jjAction
{

	private Color from;
	private Color to;

	private ColorCallback onColorUpdateCallback;

	void Start()
	{
		from = (Color) getParam("from");
		to = (Color) getParam("to");

		onColorUpdateCallback = (ColorCallback) getParam("onColorUpdate");
		onProtectedUpdateCallback = new FloatCallback(this.protectedUpdate);
	}

	private void protectedUpdate(float alpha)
	{
		if (onColorUpdateCallback != null)
		{
			// LerpUnclamped lets an alpha outside 0..1 overshoot past either colour; with no
			// callback, nothing happens.
			onColorUpdateCallback(Color.LerpUnclamped (from, to, alpha));
		}
	}

}
