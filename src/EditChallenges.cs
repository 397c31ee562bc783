/*
 * Screen for listing, adding, deleting and resetting challenges. It builds one EditChallengeRow
 * per entry: user challenges first, newest on top, then default keys shown as localized text. The
 * whole list is rebuilt after each change so row indices match the lists again. Deletes and resets
 * go through a confirmation window, and additions come from the on-screen keyboard polled in
 * Update.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EditChallenges : MonoBehaviour {

	public static EditChallenges instance;
	public GameObject challengeRowPrefab;
	public GameObject challengesContainer;
	public CyfWindow confirmDeleteWindow;
	public CyfWindow confirmResetWindow;

	private EditChallengeRow deleteCandidate;

	private TouchScreenKeyboard addChallengeKb;

	void Awake() {
		instance = this;
	}

	void Start () {
		addChallengesToList();
	}

	public void onAddButtonClicked() {
		addChallengeKb = TouchScreenKeyboard.Open("Enter challenge", TouchScreenKeyboardType.Default, true, true);
	}

	private void addChallengesToList() {
		// Walks backwards so the latest user challenge is on top while each row keeps its real
		// list index.
		for (int i = Database.instance.challenges.userChallenges.Count - 1; i >= 0; i--) {
			GameObject g = Instantiate(challengeRowPrefab, challengesContainer.transform);
			EditChallengeRow row = g.GetComponent<EditChallengeRow>();
			row.setChallengeId(i);
			row.setIsUserChallenge(true);
			row.challengeText.text = Database.instance.challenges.userChallenges[i];
		}

		int j = 0;
		foreach(string defaultChallenge in Database.instance.challenges.defaultChallenges) {
			GameObject g = Instantiate(challengeRowPrefab, challengesContainer.transform);
			EditChallengeRow row = g.GetComponent<EditChallengeRow>();
			// Default rows never call setIsUserChallenge, so their flag stays false.
			row.setChallengeId(j);
			row.challengeText.text = LocalizationManager.instance.GetValue(defaultChallenge);
			j++;
		}
	}

	public void refreshList() {
		// The child count is read once. Destroy takes effect at frame end, so indexing children
		// while destroying them still reaches every old row.
		for (int i = challengesContainer.transform.childCount, j = 0; j < i; j++) {
			Destroy(challengesContainer.transform.GetChild(j).gameObject);
		}
		addChallengesToList();
	}

	public void SetDeleteCandidateAndShowWindow(EditChallengeRow candidate) {
		deleteCandidate = candidate;
		confirmDeleteWindow.ShowWindow();
	}

	/// <summary>
	/// Uses the row stored by SetDeleteCandidateAndShowWindow, which has to run first.
	/// </summary>
	public void DeleteCandidate() {
		deleteCandidate.DeleteChallenge();
		refreshList();
		confirmDeleteWindow.HideWindow();
	}

	public void onResetButtonClicked() {
		confirmResetWindow.ShowWindow();
	}

	public void ResetChallenges() {
		// Saves a fresh default set, dropping every user challenge.
		Database.instance.createChallenges();
		refreshList();
		confirmResetWindow.HideWindow();
	}

	public void GoToMainMenu() {
		SceneManager.LoadScene("Menu");
	}

	void Update() {
		if (addChallengeKb != null && addChallengeKb.status == TouchScreenKeyboard.Status.Done &&
            addChallengeKb.status != TouchScreenKeyboard.Status.Canceled && addChallengeKb.text.Length > 0) {
			Database.instance.challenges.userChallenges.Add(addChallengeKb.text);
			Database.instance.saveChallenges();
			refreshList();
			 addChallengeKb = null;
		}
	}
}
