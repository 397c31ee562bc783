/*
 * Game-over text: the localized winner message in the winner's colour, or the draw message in the
 * text's own colour, plus the current challenge. Everything is filled in Start, so setWinner must
 * be called before then.
 */
using UnityEngine;
using UnityEngine.UI;
using static CYF;

public class GameOverWindow : CyfWindow {
	public Text winnerText;
	public Text challengeText;
	public Button okButton;

	private Player winner;
	
	private void Start() {
		if (winner == Player.BLUE) {
			winnerText.text = LocalizationManager.instance.GetValue("BLUE_WON");
			winnerText.color = BlueColor;
		}
		else if (winner == Player.RED) {
			winnerText.text = LocalizationManager.instance.GetValue("RED_WON");
			winnerText.color = RedColor;
		}
		else {
			winnerText.text = LocalizationManager.instance.GetValue("NONE_WON");
		}
		challengeText.text = CYFGame.currentChallenge;
	}

	public void setWinner(Player winner) {
		this.winner = winner;
	}
}
