using UnityEngine;

/// <summary>
/// Scales the object from its local scale at Start to the "to" param.
/// </summary>
public class ScaleTo : jjAction {

	private Vector3 startScale;
	private Vector3 endScale;

	void Start() {
		startScale = transform.localScale;
		endScale = (Vector3)getParam ("to");
		onProtectedUpdateCallback = protectedUpdate;
	}

	void protectedUpdate(float alpha) {
		transform.localScale = Vector3.LerpUnclamped (startScale, endScale, alpha);
	}

}
