/*
 * Action that moves its object by a fixed offset. On Start it reads the localPosition and moveBy
 * parameters and fixes the start and end points, and on each update it lerps between them by the
 * action's alpha.
 */
using UnityEngine;

public class MoveBy : jjAction {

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
		Vector3 moveBy = (Vector3)getParam ("moveBy");
		endPosition = startPosition + moveBy;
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
