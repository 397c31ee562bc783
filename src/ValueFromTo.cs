using UnityEngine;

/// <summary>
/// Tweens a float between the "from" and "to" params and passes it to onValueUpdate.
/// </summary>
public class ValueFromTo : jjAction {

	private float from;
	private float to;

	private FloatCallback onValueUpdateCallback;

	void Start() {
		from = (float)getParam ("from");
		to = (float)getParam ("to");
		onValueUpdateCallback = (FloatCallback)getParam ("onValueUpdate");
		onProtectedUpdateCallback = protectedUpdate;
	}

	void protectedUpdate(float alpha) {
		onValueUpdateCallback (Mathf.LerpUnclamped (from, to, alpha));
	}

}
