/*
 * Holds one card's face sprite and a value parsed from that sprite's name, and flips between back
 * and face with a scale animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeckCard : MonoBehaviour {
	public Sprite cardBackSprite;
	private Sprite cardSprite;
	private Image image;
	private int value;


	private void Start() {
		image = GetComponent<Image>();
	}
	public void SetCardSprite(Sprite sprite) {
		cardSprite = sprite;
		// The name from index 6 to its end is parsed as an integer, then each block of four
		// numbers maps to one value: 9 gives 13 - 9/4 = 13 - 2 = 11.
		value = int.Parse(sprite.name.Substring(6, sprite.name.Length - 5 - 1));
		value = 13 - value / 4;
	}

	public int GetValue() {
		return value; 
	}

	/// <summary>
	/// After 0.7 s the card flattens to zero height, the sprite swaps while it is flat, then it
	/// grows back to 1.3 scale.
	/// </summary>
	public void Flip() {
		jjAction.AddAction(gameObject, jjAction.Sequence(jjAction.Wait(0.7f),
															jjAction.ScaleTo(new Vector3(1.3f, 0, 1), 0.35f, jjAction.EaseType.Smooth).setOnComplete(FlipSprites),
															jjAction.ScaleTo(new Vector3(1.3f, 1.3f, 1), 0.35f, jjAction.EaseType.Smooth)));
		Debug.Log(value);
	}

	private void FlipSprites() {
		// Compares by sprite name; image is only set in Start.
		if (image.sprite.name.Equals(cardBackSprite.name)) {
			image.sprite = cardSprite;
		}
		else {
			image.sprite = cardBackSprite;
		}
	}
}
