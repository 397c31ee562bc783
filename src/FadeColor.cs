/*
 * Fade step that drives no component itself. Each update it lerps the alpha of a given colour and
 * passes the result to the onColorUpdate callback, with all settings read through getParam in
 * Start.
 */
using UnityEngine;

public class FadeColor : jjAction {
	private Color color;
	private float startColorAlpha;
	private float endColorAlpha;
    private ColorCallback onColorUpdate;
	
	private void Start() {
        color = (Color)getParam("color");

		string fadeType = (string)getParam("fadeType");
		if (fadeType == "in") {
			endColorAlpha = 1;
		}
		else {
			endColorAlpha = 0;
		}

		// When absent, resetStartAlpha counts as true: fades start at 0 for "in" and at 1 for any
		// other fadeType. When false, they start at the colour's own alpha.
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

		onColorUpdate = (ColorCallback)getParam("onColorUpdate");

		onProtectedUpdateCallback = new FloatCallback(protectedUpdate);
    }

	private void protectedUpdate(float alpha) {
		if(onColorUpdate == null)
            return;
        
		// Mathf.Lerp clamps the factor to 0..1; fading out from alpha 0.6 at factor 0.5 gives 0.3.
		alpha = Mathf.Lerp(startColorAlpha, endColorAlpha, alpha);

        onColorUpdate(new Color(color.r, color.g, color.b, alpha));
	}
}
