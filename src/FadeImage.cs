/*
 * Same fade as FadeColor, but written straight to this object's Image. The Image's colour at Start
 * supplies the RGB and, when resetStartAlpha is false, the start alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeImage : jjAction {
	private Color color;
	private float startColorAlpha;
	private float endColorAlpha;

	private Image imageComponent;

	private void Start() {
		imageComponent = GetComponent<Image>();
		color = imageComponent.color;

		string fadeType = (string)getParam("fadeType");
		if (fadeType == "in") {
			endColorAlpha = 1;
		}
		else {
			endColorAlpha = 0;
		}

		bool resetStartAlpha = true;
		if (getParam("resetStartAlpha") != null) {
			resetStartAlpha = (bool)getParam("resetStartAlpha");
		}
		if (resetStartAlpha) {
			if (fadeType == "in") {
				startColorAlpha = 0;
			}
			else {
				startColorAlpha = 1;
			}
		} else {
			startColorAlpha = color.a;
		}

		onProtectedUpdateCallback = new FloatCallback(protectedUpdate);
    }

	private void protectedUpdate(float alpha) {
		alpha = Mathf.Lerp(startColorAlpha, endColorAlpha, alpha);
		// Only alpha changes; a fade in with reset at factor 0.25 sets alpha to 0.25.
		imageComponent.color = new Color(color.r, color.g, color.b, alpha);
	}
}
