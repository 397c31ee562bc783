/*
 * On Awake, builds a stack of memory-game cards, each with a different randomly chosen sprite, and
 * hands them out from the top with Pop. Card sprites are loaded once into a static array and
 * reused by later decks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Deck : MonoBehaviour {
	private static Sprite[] cardSprites;
	public GameObject deckCardPrefab;

	public int StartCardsCount = 30;

	private Stack<DeckCard> cards;

	private void Awake() {
		cards = new Stack<DeckCard>();

		if (cardSprites == null)
			cardSprites = Resources.LoadAll<Sprite>("Games/Memory/cards");

		int[] spriteNumbers = new int[cardSprites.Length];
		for (int i = 0; i < cardSprites.Length; i++) {
			spriteNumbers[i] = i;
		}
		shuffleArray(spriteNumbers);

		// Uses the first StartCardsCount shuffled indices, so no sprite repeats and the set must
		// hold at least that many sprites.
		for (int i = 0; i < StartCardsCount; i++) {
			DeckCard card = NewCard();
			card.SetCardSprite(cardSprites[spriteNumbers[i]]);
		}
	}

	public DeckCard NewCard() {
		GameObject g = Instantiate(deckCardPrefab, transform);
		DeckCard card = g.GetComponent<DeckCard>();

		// The count is read before the push. Cards one to three sit 0, 8 and 16 units down; from
		// the fourth on the offset stays at 16 and the shadow is off.
		int count = cards.Count;
		if (count > 2) {
			count = 2;
			g.GetComponent<Shadow>().enabled = false;
		}
		g.transform.localPosition -= new Vector3(0, count * 8f, 0);

		cards.Push(card);
		return card;
	}

	public DeckCard Pop() {
		return cards.Pop();
	}

	public int Count() {
		return cards.Count;
	}

	/// <summary>
	/// In-place Fisher–Yates shuffle. The int overload of Random.Range excludes its upper bound, so
	/// index runs from 0 to size.
	/// </summary>
	private int[] shuffleArray(int[] arr) {
		int size = arr.Length;
		while (size > 1) {
			size--;
			int index = Random.Range(0, size + 1);
			int temp = arr[index];
			arr[index] = arr[size];
			arr[size] = temp;
		}
		return arr;
	}
}
