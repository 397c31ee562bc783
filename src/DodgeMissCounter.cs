/*
 * Shows up to MAX_COUNT miss markers. It is hidden at zero; otherwise earlier markers are solid,
 * the newest blinks three times and later ones stay inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class DodgeMissCounter : MonoBehaviour {
	public Color inactiveColor;
	public Color activeColor;
	public Image[] xImages;
	public int MAX_COUNT = 3;

	private int count;

	// Use this for initialization
	void Start () {
		setCount(0);
	}

	public void incrementCount() {
		setCount(count + 1);
	}

	public void setCount(int count) {
		// Values outside 0..MAX_COUNT are ignored, so incrementing past the maximum changes
		// nothing.
		if (count > MAX_COUNT || count < 0)
			return;
		this.count = count;
		if (this.count > 0) {
			gameObject.SetActive(true);
			updateImages();
		} else {
			gameObject.SetActive(false);
		}
	}

	public int getCount() {
		return count;
	}

	private void updateImages() {
		// Always walks three images. With count 2, the first is solid, the second animates from
		// inactive toward active and the third stays inactive. Clearing each image first stops a
		// blink left over from an earlier count.
		for (int i = 1; i <= 3; i++) {
			jjAction.ClearGameObject(xImages[i-1].gameObject);
			if (i == count) {
				xImages[i-1].color = inactiveColor;
				jjAction.AddAction(xImages[i-1].gameObject, 
					jjAction.ColorToImage(activeColor, 0.3f, jjAction.EaseType.SinInOut).
					setRepeatType(jjAction.RepeatType.Finite).
					setRepetitions(3));
			} else if (i < count) {
				xImages[i - 1].color = activeColor;
			} else if (i > count) {
				xImages[i - 1].color = inactiveColor;
			}
		}
	}
}
