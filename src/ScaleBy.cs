using UnityEngine;

/// <summary>
/// Scales the object by adding the "by" param to its local scale at Start.
/// </summary>
public class ScaleBy : jjAction {

	private Vector3 startScale;
	private Vector3 endScale;

	void Start() {
		startScale = transform.localScale;
		endScale = startScale + (Vector3)getParam ("by");
		onProtectedUpdateCallback = protectedUpdate;
	}

	void protectedUpdate(float alpha) {
		transform.localScale = Vector3.LerpUnclamped (startScale, endScale, alpha);
	}

}
