/*
 * Two-player arithmetic race: both sides see the same problem and four answer buttons each, and
 * the first correct tap scores a point for that side. A repeating one-second wait drives
 * updateTimers, which counts down and moves on to a new problem when time runs out; it stays
 * paused until onPlay and follows onPause and onResume. switchProblem resets the round, fades the
 * problem text out, calls generateProblem while the text is invisible and fades it back in.
 * generateProblem fills both button sets through generateAnswers. The first side to reach the
 * maximum score of 5 wins.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; //swich between scenes

public class MathWars : CYFGame {
	public static MathWars instance;

	public GameObject answerButtonPrefab;
	public Transform blueAnswersContainer;
	public Transform redAnswersContainer;

	AnswerButton[] blueAnswerButtons;
	AnswerButton[] redAnswerButtons;

	public Text blueTimer;
	public Text redTimer;

	const int maxSeconds = 10;
	int seconds;

	jjAction timersAction;

	#region Problems
	public Text blueProblem;
	public Text redProblem;
	int answer;
	#endregion

	/// <summary>
	/// Set once a side has tapped any answer this round; a wrong answer only advances to the next
	/// problem after both sides have used their try.
	/// </summary>
	bool bluePlayed, redPlayed;


	protected override void onAwake() {
		if (instance != null) {
			Destroy (instance.gameObject);
		}
		instance = this;
	}


	void Start(){
		scoreSystem.setMaxScore (5);
		blueAnswerButtons = new AnswerButton[4];
		redAnswerButtons = new AnswerButton[4];
		for (int i = 0; i < 4; i++) {
			GameObject buttonObjectBlue = GameObject.Instantiate (answerButtonPrefab, blueAnswersContainer);
			blueAnswerButtons [i] = buttonObjectBlue.GetComponent<AnswerButton> ();
			blueAnswerButtons [i].setPlayer (CYF.Player.BLUE);
			GameObject buttonObjectRed = GameObject.Instantiate (answerButtonPrefab, redAnswersContainer);
			redAnswerButtons [i] = buttonObjectRed.GetComponent<AnswerButton> ();
			redAnswerButtons [i].setPlayer (CYF.Player.RED);
		}

		// Starting one above the maximum lets the first tick decrement to 10 before it is
		// displayed.
		seconds = maxSeconds + 1;
		bluePlayed = false;
		redPlayed = false;
		generateProblem ();
		updateTimers ();
		timersAction = jjAction.AddAction( gameObject, jjAction.Wait (1f)
			.setRepeatType(jjAction.RepeatType.Infinite)
			.setOnRepeatComplete(updateTimers));
		timersAction.setPaused (true);
	}

	protected override void onPlay(){
		timersAction.setPaused (false);
	}

	protected override void onPause(){
		timersAction.setPaused (true);
	}

	protected override void onResume(){
		timersAction.setPaused (false);
	}

	/// <summary>
	/// Only buttons still in CLICKABLE state count, so disabled or already marked buttons are
	/// ignored.
	/// </summary>
	public void checkAnswer(AnswerButton button){
		if (!IsIngame ()) {
			return;
		}
		if (button.getState () == AnswerButton.AnswerButtonState.CLICKABLE) {
			if (button.player == CYF.Player.BLUE) {
				bluePlayed = true;
			} else {
				redPlayed = true;
			}

			// A correct tap locks both sides' buttons, while a wrong tap locks only the tapping
			// side's buttons, so the other player keeps a chance at the same problem.
			if (button.getAnswerValue () == answer) {
				for (int i = 0; i < 4; i++) {
					blueAnswerButtons [i].setUnclickableState ();
					redAnswerButtons [i].setUnclickableState ();
				}
				button.setCorrectState ();
				AudioManager.Instance.playSound ("correct");
				if (button.player == CYF.Player.BLUE) {
					scoreSystem.incrementBlueScore ();
					// Reaching the maximum ends the match and stops the countdown; returning here
					// skips switchProblem, so no new problem appears.
					if (scoreSystem.getBlueScore () == scoreSystem.getMaxScore ()) {
						Win (CYF.Player.BLUE, 2);
						timersAction.stop ();
						return;
					}
				} else {
					scoreSystem.incrementRedScore ();
					if (scoreSystem.getRedScore () == scoreSystem.getMaxScore ()) {
						Win (CYF.Player.RED, 2);
						timersAction.stop ();
						return;
					}
				}

				switchProblem();
			} else {
				for (int i = 0; i < 4; i++) {
					if (button.player == CYF.Player.BLUE) {
						blueAnswerButtons [i].setUnclickableState ();
					} else {
						redAnswerButtons [i].setUnclickableState ();
					}
				}
				button.setWrongState ();
				if (bluePlayed && redPlayed) {
					switchProblem ();
				}
				AudioManager.Instance.playSound ("wrong");

			}
		}

	}

	void updateTimers(){
		seconds--;

		// Going below zero means time ran out; switchProblem resets seconds to 11, so the next
		// tick shows 10 again.
		if (seconds < 0) {
			for (int i = 0; i < 4; i++) {
				blueAnswerButtons [i].setUnclickableState ();
				redAnswerButtons [i].setUnclickableState ();
			}
			switchProblem ();
		} else {
			blueTimer.text = seconds + "";
			redTimer.text = seconds + "";
		}
	}

	void switchProblem(){
		bluePlayed = false;
		redPlayed = false;
		seconds = maxSeconds + 1;
		// The half-second wait keeps the marked answer visible, then the text fades out, the
		// problem is swapped while it is transparent, and the text fades back in.
		jjAction.Add(gameObject, jjAction.Sequence(
			jjAction.Wait(0.5f),
			jjAction.ValueFromTo(1, 0, 0.5f, updateProblemsAlpha, jjAction.EaseType.SinOut).setOnComplete(generateProblem),
			jjAction.ValueFromTo(0, 1, 0.5f, updateProblemsAlpha, jjAction.EaseType.SinIn)
		));
	}

	void updateProblemsAlpha(float value) {
		blueProblem.color = new Color (blueProblem.color.r, blueProblem.color.g, blueProblem.color.b, value);
		redProblem.color = new Color (redProblem.color.r, redProblem.color.g, redProblem.color.b, value);
	}

	void generateProblem(){
		// Random.Range on ints excludes the upper bound, so operation is 0 to 3; an addition, for
		// example, uses 10 to 99 plus 5 to 99.
		int operation = Random.Range (0, 4);
		if (operation == 0) { //ADD
			int number1 = Random.Range (10, 100);
			int number2 = Random.Range (5, 100);
			answer = number1 + number2;
			blueProblem.text = number1 + " + " + number2;
			redProblem.text = number1 + " + " + number2;
		} else if (operation == 1) { //SUBSTRACT
			int number1 = Random.Range (10, 200);
			int number2 = Random.Range (10, 100);
			// Swapping keeps the difference at zero or above; for example, 40 and 75 become 75 -
			// 40 = 35.
			if (number2 > number1) {
				int tempNumber = number1;
				number1 = number2;
				number2 = tempNumber;

			}
			answer = number1 - number2 ;
			blueProblem.text = number1 + " - " + number2;
			redProblem.text = number1 + " - " + number2;
		} else if (operation == 2) { //MULTIPLY
			int number1 = Random.Range (1, 30);
			int number2 = Random.Range (1, 20);
			answer = number1 * number2;
			blueProblem.text = number1 + " * " + number2;
			redProblem.text = number1 + " * " + number2;
		} else if (operation == 3) { //DIVIDE
			int number1 = 0, number2;
			// The divisor and quotient are picked first so the division is exact. The loop rejects
			// a divisor of 1 and a quotient of 1, which is when number1 equals number2. For
			// example, divisor 7 and quotient 3 give 21 / 7.
			do{
				number2 = Random.Range (1, 15);
				answer = Random.Range (1, 20);
				number1 = number2 * answer;
			} while(number1 == number2 || number2 == 1);
			blueProblem.text = number1 + " / " + number2;
			redProblem.text = number1 + " / " + number2;
		}
		generateAnswers ();
	}

	void generateAnswers(){
		// idx picks which slot holds the correct answer; the other three slots get distinct wrong
		// values near it.
		int idx = Random.Range (0, 4);
		int []answers = new int[4];
		for(int i = 0; i < 4; i++){
			blueAnswerButtons [i].reset ();
			redAnswerButtons [i].reset ();
			if (i == idx) {
				blueAnswerButtons [i].setAnswerValue (answer);
				redAnswerButtons [i].setAnswerValue (answer);
				answers [i] = answer;
			} else {
				int rng = 0;
				bool looping = true;
				while (looping) {
					// Wrong values come from max(1, answer - 25) up to answer + 24; for example,
					// answer 10 draws from 1 to 34. Any answer leaves at least 24 candidates, so
					// three distinct wrong values can always be found.
					rng = Random.Range (Mathf.Max(1, answer - 25), answer + 25);
					if (rng == answer) {
						looping = true;
					} else {
						looping = false;
						for (int j = i - 1; j >= 0; j--) {
							if (answers [j] == rng) {
								looping = true;
								break;
							}
						}
					}
				}
				blueAnswerButtons [i].setAnswerValue (rng);
				redAnswerButtons [i].setAnswerValue (rng);
				answers [i] = rng;
			}
		}
	}
}
