/*
 * Action that moves its object to a given point in local or world space. The start point is
 * captured on Start, and each update lerps by alpha without clamping, so an easing alpha outside 0
 * to 1 overshoots the target.
 */
using UnityEngine;

public class MoveTo : jjAction {

	private Vector3 startPosition;
	private Vector3 endPosition;

	bool isLocal;

	void Start() {
		isLocal = (bool)getParam ("localPosition");
		if (isLocal) {
			startPosition = transform.localPosition;
		} else {
			startPosition = transform.position;
		}
		endPosition = (Vector3)getParam ("to");
		onProtectedUpdateCallback = protectedUpdate;
	}

	void protectedUpdate(float alpha) {
		if (isLocal) {		
			transform.localPosition = Vector3.LerpUnclamped (startPosition, endPosition, alpha);
		}else {
			transform.position = Vector3.LerpUnclamped (startPosition, endPosition, alpha);
		}
	}

}
