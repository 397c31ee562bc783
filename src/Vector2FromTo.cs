using UnityEngine;

/// <summary>
/// Tweens a Vector2 between the "from" and "to" params and passes it to onVectorUpdate.
/// </summary>
public class Vector2FromTo : jjAction {

	private Vector2 from;
	private Vector2 to;

	private Vector2Callback onVectorUpdateCallback;

	void Start() {
		from = (Vector2)getParam ("from");
		to = (Vector2)getParam ("to");
		onVectorUpdateCallback = (Vector2Callback)getParam ("onVectorUpdate");
		onProtectedUpdateCallback = protectedUpdate;
	}

	void protectedUpdate(float alpha) {
		onVectorUpdateCallback (Vector2.LerpUnclamped (from, to, alpha));
	}

}
