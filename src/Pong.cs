using UnityEngine;

/// <summary>
/// Pong: each player moves a paddle with a finger on their own half of the screen; five points win.
/// </summary>
public class Pong : CYFGame
{
	public static Pong instance;
	public Ball ball;
	public Transform BluePaddle;
	public Transform RedPaddle;

	protected override void onAwake()
	{
		if (instance != null)
		{
			Destroy(instance.gameObject);
		}
		instance = this;
		scoreSystem.setMaxScore(5);
	}

	protected override void onPlay()
	{
		ball.start();
	}

	protected override void onPause()
	{
		ball.pause();
	}

	protected override void onResume()
	{
		ball.resume();
	}

	protected override void onUpdate()
	{
		if (!IsIngame())
		{
			return;
		}
		for (int i = 0; i < Input.touchCount; i++)
		{
			Vector2 pos = Input.GetTouch(i).position;
			// Blue plays on the left half of the screen, red on the right.
			Transform paddle = pos.x < Screen.width / 2 ? BluePaddle : RedPaddle;
			float y = paddle.parent.InverseTransformPoint(Camera.main.ScreenToWorldPoint(pos)).y;
			// The paddle's parent rect is the field, and the whole paddle stays inside it.
			float limit = (((RectTransform)paddle.parent).rect.height - Paddle.height) / 2;
			paddle.localPosition = new Vector3(paddle.localPosition.x, Mathf.Clamp(y, -limit, limit), 0);
		}
	}
}
