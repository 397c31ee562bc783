using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player seen from above on the scrolling platforms. Its button jumps (its scale shows the
/// height), and standing where no ground lies under it kills it.
/// </summary>
public class PlatformsPlayer : MonoBehaviour {
	public CYF.Player Player;
	public Button JumpButton;

	private bool dead;
	private bool jumping;
	private float height;
	private float verticalSpeed;
	private Vector3 startPosition;
	private Vector3 startScale;

	void Start () {
		startPosition = transform.localPosition;
		startScale = transform.localScale;
		JumpButton.onClick.AddListener (Jump);
	}

	void Jump () {
		PlatformsController pc = PlatformsController.instance;
		if (pc.IsIngame () && pc.IsGameActive () && !dead && !jumping) {
			jumping = true;
			verticalSpeed = pc.GetJumpForce ();
		}
	}

	void Update () {
		PlatformsController pc = PlatformsController.instance;
		if (dead || !pc.IsIngame () || !pc.IsGameActive ()) {
			return;
		}
		if (jumping) {
			// Falling pulls harder, so the jump comes down faster than it went up.
			verticalSpeed -= pc.GetGravityAcceleration () * (verticalSpeed < 0 ? pc.FallGravityMultiplier : 1) * Time.deltaTime;
			height = Mathf.Max (0, height + verticalSpeed * Time.deltaTime);
			jumping = height > 0;
			// At the peak of the jump the player looks half as big again.
			transform.localScale = startScale * (1 + 0.5f * height / pc.JumpHeight);
		}
		// The ground pieces under the platforms are the only colliders here.
		if (!jumping && !Physics2D.Raycast (transform.position, Vector2.up, 0)) {
			dead = true;
			pc.StartCoroutine (pc.Die (Player));
		}
	}

	public bool IsDead () {
		return dead;
	}

	public void Reset () {
		dead = false;
		jumping = false;
		height = 0;
		transform.localPosition = startPosition;
		transform.localScale = startScale;
	}
}
