/*
 * Publishes this paddle's rect size through static fields, so every Paddle writes to the same
 * shared width and height.
 */
using UnityEngine;
using UnityEngine.UI;

public class Paddle : MonoBehaviour {

	private CircleCollider2D colliders;
	public static float width;
	public static float height;

	void Start () {
		RectTransform rt = GetComponent<RectTransform>();
		width = rt.rect.width;
		height = rt.rect.height;
	}
}
