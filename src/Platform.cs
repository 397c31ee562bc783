/*
 * A scrolling platform that falls at the controller's speed while the game is active and in play.
 * When it passes loadY, it spawns one random next platform just above itself. When it drops below
 * destroyY, it deactivates itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement; 

public class Platform : MonoBehaviour {
	public bool NextPlatformLoaded;
	public int DifficultyLevel = 1;

	private float loadY;
	private float destroyY;

	public int IndexInArray;

	private float width = -1;

	void Start () {
		GetWidth();

		// This is the canvas height rescaled to a width of 1920; for example, a 1000 by 500 canvas
		// gives 960. Platforms are rotated 90 degrees, so their width runs vertically.
		float CanvasHeight = 1920.0f * (PlatformsController.instance.CanvasHeight / PlatformsController.instance.CanvasWidth);
		loadY = CanvasHeight - width / 2;
		destroyY = -CanvasHeight / 2 - width / 2;

		
	}

	void Update () {
		if (!PlatformsController.instance.IsGameActive() || !PlatformsController.instance.IsIngame()) {
			return;
		}
		transform.localPosition += new Vector3 (0, -1 * PlatformsController.instance.GetPlatformsSpeed() * Time.deltaTime, 0);
		if (NextPlatformLoaded == false) {
			if (transform.localPosition.y < loadY) {
				LoadNextPlatform ();
			}
		}

		if (transform.localPosition.y < destroyY) {
			gameObject.SetActive (false);
		}
	}

	public float GetWidth() {
		// A negative width marks the size as not yet read, so the RectTransform is only queried
		// once.
		if (width < 0) {
			RectTransform rt = GetComponent<RectTransform> ();
			width = rt.sizeDelta.x;
		}
		return width;
	}

	public class DifficultyComparer : IComparer<Platform> {
		public int Compare(Platform x, Platform y) {
			return x.DifficultyLevel.CompareTo (y.DifficultyLevel);
		}
	}

	void LoadNextPlatform() {
		Platform[] platformsArray = PlatformsController.instance.PlatformsArray;
		if (platformsArray.Length == 0) {
			Debug.LogError ("No next platforms");
			return;
		}
		int newIdx = PlatformsController.instance.GetPlatformIndex (IndexInArray);

		Platform platform = platformsArray [newIdx];
		GameObject newGo = Instantiate(platform.gameObject, PlatformsController.instance.PlatformsParent);
		Platform newPlatform = newGo.GetComponent<Platform> ();

		// Places the new platform edge to edge with this one, overlapping by 2 units; for example,
		// widths 400 and 600 put it 498 higher.
		newGo.transform.localPosition = transform.localPosition + Vector3.up * (GetWidth () / 2 + newPlatform.GetWidth () / 2 - 2);
		newGo.transform.localRotation = Quaternion.Euler (0, 0, 90);
		NextPlatformLoaded = true;
	}

}
