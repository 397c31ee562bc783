using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Window that draws the challenge for the loser before a game; the game-over window shows it.
/// </summary>
public class SelectChallengeWindow : CyfWindow {
	public Text challengeText;

	/// <summary>
	/// User challenges are drawn as written, default ones (keys) through the current language.
	/// </summary>
	public void StartAndShow() {
		List<string> all = new List<string>(Database.instance.challenges.userChallenges);
		foreach (string key in Database.instance.challenges.defaultChallenges) {
			all.Add(LocalizationManager.instance.GetValue(key));
		}
		CYFGame.currentChallenge = all.Count > 0 ? all[Random.Range(0, all.Count)] : "";
		challengeText.text = CYFGame.currentChallenge;
		ShowWindow();
	}
}
