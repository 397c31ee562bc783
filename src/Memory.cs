/*
 * Two-player memory game on a 4 by 5 grid of 20 cards. onAwake builds ten distinct pairs of sprite
 * indices, shuffles them and spawns one card per entry. openCard tracks up to two face-up cards. A
 * matching pair scores for the player whose turn it is, and that player keeps the turn; a mismatch
 * flips both cards back after two seconds and switches the turn. Once the two scores add up to 10,
 * every pair has been found, and the higher score wins, or no one on a tie.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; //swich between scenes

public class Memory : CYFGame {
	public static Memory instance;

	public GameObject cardPrefab;
	public Transform cardsTable;

	const int COLS = 4;
	const int ROWS = 5;

	private Card openedCard1;
	private Card openedCard2;

	protected override void onAwake() {
		if (instance != null) {
			Destroy (instance.gameObject);
		}
		instance = this;

		int[] cardPositions = shuffleArray(randomCardPositions());


		for (int i = 0; i < cardPositions.Length; i++) {
			GameObject cardObject = GameObject.Instantiate (cardPrefab, cardsTable);
			Card card = cardObject.GetComponent<Card> ();
			card.setCardSprite (cardPositions[i]);
		}

	}


	void Start(){
		float targetRatio = (16.0f) / 9.0f;
		float deviceRatio = (float)Screen.width / Screen.height;
		GridLayoutGroup glg = cardsTable.GetComponent<GridLayoutGroup>();
		float cardRatio = glg.cellSize.x / glg.cellSize.y;
		// On screens wider than 16:9, the cells are resized from the table height minus 100, split
		// over 5 rows, keeping the card's aspect ratio; for example, a table 1000 high gives cells
		// 180 high.
		if (deviceRatio > targetRatio) {
			float cardHeight = (cardsTable.GetComponent<RectTransform> ().rect.height - 100) / ROWS;
			glg.cellSize = new Vector2 (cardHeight * cardRatio, cardHeight);
		}
	}

	public void openCard(Card card){
		if (!IsIngame ()) {
			return;
		}
		if (card.isOpened ()) {
			return;
		}
		// While both slots are filled, a mismatch is waiting to close, so further taps fall
		// through both branches and are ignored.
		if (openedCard1 == null && openedCard2 == null) {
			openedCard1 = card;
			card.flip ();
			AudioManager.Instance.playSound ("buttonclick");
		} else if (openedCard1 != null && openedCard2 == null) {
			openedCard2 = card;
			card.flip ();
			if (openedCard1.getCardSprite () == openedCard2.getCardSprite ()) { //CORRECT ANSWER
				scoreSystem.incrementScore (turnSystem.getCurrentTurn ());

				jjAction.Blueprint bp = jjAction.Sequence (
					jjAction.Wait (0.6f),
					jjAction.Wait(0).setOnComplete(AudioManager.Instance.playCorrect),
					jjAction.ScaleTo (new Vector3(1.15f, 1.15f, 1), 0.3f, jjAction.EaseType.Smooth)
						.setRepeatType(jjAction.RepeatType.FinitePingPong)
						.setRepetitions (1)
				);
				jjAction.AddAction(openedCard1.gameObject, bp);
				jjAction.AddAction(openedCard2.gameObject, bp);
				openedCard1 = null;
				openedCard2 = null;

				if (scoreSystem.getBlueScore () + scoreSystem.getRedScore () == 10) {
					if (scoreSystem.getBlueScore () > scoreSystem.getRedScore ()) {
						Win (CYF.Player.BLUE, 2);
					} else if (scoreSystem.getRedScore () > scoreSystem.getBlueScore ()) {
						Win (CYF.Player.RED, 2);
					} else {
						Win (CYF.Player.NONE, 2);
					}
				}


			} else { //WRONG ANSWER
				jjAction.AddAction(gameObject, jjAction.Sequence(
					jjAction.Wait(0).setOnComplete(AudioManager.Instance.playWrong),
					jjAction.Wait(2).setOnComplete(closeOpenedCards)
				));
			}
		}
	}

	void closeOpenedCards(){
		if (openedCard1 != null) {
			openedCard1.flip ();
		}
		if (openedCard2 != null) {
			openedCard2.flip ();
		}
		openedCard1 = null;
		openedCard2 = null;
		turnSystem.switchTurn ();
	}

	int[] randomCardPositions(){
		int[] arr = new int[COLS * ROWS];

		// Each pair takes two adjacent slots. The even slots hold the first card of each pair, so
		// checking only them rejects any sprite index already used.
		for (int i = 0; i < COLS * ROWS; i += 2) {
			bool looping;
			int rand;
			do {
				looping = false;
				rand = Random.Range (0, 52);
				for (int j = 0; j < i; j += 2) {
					if (arr [j] == rand) {
						looping = true;
					}
				}
			} while(looping);
			arr [i] = rand;
			arr [i + 1] = rand;
		}
		return arr;
	}

	int[] shuffleArray(int[] arr){
		int n = arr.Length;
		// Fisher-Yates shuffle: each pass swaps position n with a random index from 0 to n
		// inclusive.
		while (n > 1) {
			n--;
			int k = Random.Range (0, n + 1);
			int temp = arr [k];
			arr [k] = arr [n];
			arr [n] = temp;
		}
		return arr;
	}
}
