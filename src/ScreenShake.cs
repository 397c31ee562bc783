using UnityEngine;

/// <summary>
/// Shakes a transform by small random offsets for a moment, then puts it back where it was.
/// </summary>
public class ScreenShake : MonoBehaviour {
	public float duration = 0.3f;
	public float magnitude = 15;

	private Transform shakeTransform;
	private Vector3 restPosition;
	private float timeLeft;

	public void SetShakeTransform(Transform shakeTransform) {
		this.shakeTransform = shakeTransform;
	}

	public void Shake() {
		// A shake during a shake only lasts longer, so the rest position is the one before both.
		if (timeLeft <= 0)
			restPosition = shakeTransform.localPosition;
		timeLeft = duration;
	}

	void Update() {
		if (timeLeft <= 0)
			return;
		timeLeft -= Time.deltaTime;
		if (timeLeft > 0)
			shakeTransform.localPosition = restPosition + new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0);
		else
			shakeTransform.localPosition = restPosition;
	}
}
