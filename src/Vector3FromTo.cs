using UnityEngine;

/// <summary>
/// Tweens a Vector3 between the "from" and "to" params and passes it to onVectorUpdate.
/// </summary>
public class Vector3FromTo : jjAction {

	private Vector3 from;
	private Vector3 to;

	private Vector3Callback onVectorUpdateCallback;

	void Start() {
		from = (Vector3)getParam ("from");
		to = (Vector3)getParam ("to");
		onVectorUpdateCallback = (Vector3Callback)getParam ("onVectorUpdate");
		onProtectedUpdateCallback = protectedUpdate;
	}

	void protectedUpdate(float alpha) {
		onVectorUpdateCallback (Vector3.LerpUnclamped (from, to, alpha));
	}

}
