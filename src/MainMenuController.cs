/*
 * Runs the main menu scene as a single live instance. On first launch it sets a default language,
 * saves the setting and loads that language's strings, and it caps the frame rate at 60. On start
 * it brings quiet background music back up, restores the challenge list's scroll position, and
 * shows either the first-run instructions or the consent window. Picking a challenge takes two
 * calls: SelectChallenge remembers the id and opens the selection window, then StartSelectedGame
 * turns that id into a game, records it as current, counts the play and loads its scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; //swich between scenes

public class MainMenuController : MonoBehaviour {
	public static MainMenuController instance; 

	public Transform canvas;
	public SelectChallengeWindow selectChallengeWindow;
	public CyfWindow quitWindow;

	public CyfWindow firstRunInstructionsWindowPrefab;
	public CyfWindow gdprConsent;

	public ScrollRect thumbsScrollRect;
	/// <summary>
	/// Static so the scroll offset survives leaving and reloading the menu; Start writes it into
	/// the new ScrollRect, and the listener keeps it current.
	/// </summary>
	static Vector2 thumbsScrollPosition = Vector2.zero;

	string selectedGameId;

	void Awake() {
		if (instance == null) {
			instance = this;
		}
		else if (instance != this){
			Destroy (gameObject);
		}

		if (!Database.instance.settings.langSelected) {
			Database.instance.settings.lang = "chinese";
			Database.instance.settings.langSelected = true;
			Database.instance.saveSettings ();
			LocalizationManager.instance.LoadFile ("Langs/" + Database.instance.settings.lang);
		}

		Application.targetFrameRate = 60;
	}

	void Start(){
		if (AudioManager.Instance.getBgMusicVolume () < 1f) {
			jjAction.Add (gameObject, new jjAction.Blueprint[] {
				jjAction.ValueFromTo(0.3f, 1f, 1f, AudioManager.Instance.setBgMusicVolume)
			});
		}

		thumbsScrollRect.normalizedPosition = thumbsScrollPosition;
		thumbsScrollRect.onValueChanged.AddListener((pos)=>{
			thumbsScrollPosition = thumbsScrollRect.normalizedPosition;
		});

		// First run takes priority; the consent window only appears on a later launch, and only
		// while it has not yet been acknowledged.
		if (Database.instance.settings.firstRun) {
			Instantiate (firstRunInstructionsWindowPrefab, canvas).ShowWindow ();
		} else if (!Database.instance.settings.gdprConsentShown) {
			ShowGDPRConsent ();
		}

	}

	void Update(){
		if (Input.GetKeyDown (KeyCode.Escape)) {
			quitWindow.ShowWindow ();
		}
	}

	public void SelectChallenge(string selectedGameId){
		this.selectedGameId = selectedGameId;
		selectChallengeWindow.StartAndShow ();
	}

	public void StartSelectedGame(){
		// RANDOM_GAME is a special id; any other id is matched against CYF.games, and an id with
		// no match loads nothing.
		if (selectedGameId == "RANDOM_GAME") {
			// Random.Range with ints excludes the upper bound, so any entry of CYF.games can be picked.
			CYF.Game game = CYF.games[Random.Range (0, CYF.games.Length)];
			CYFGame.currentGame = game;
			Database.instance.temp.gamesPlayed++;
			SceneManager.LoadScene (game.gameScene);
		} else {
			foreach (CYF.Game game in CYF.games){
				if (selectedGameId == game.id) {
					CYFGame.currentGame = game;
					Database.instance.temp.gamesPlayed++;
					SceneManager.LoadScene (game.gameScene);
					break;
				}
			}
		}
	}

	public void GoToSelectLang(){
		SceneManager.LoadScene ("SelectLang");
	}

	public void GoToEditChallenges(){
		SceneManager.LoadScene("EditChallenges");
	}

	public void GoToDataPolicy(){
		SceneManager.LoadScene("DataPolicy");
	}

	public void QuitGame(){
		Application.Quit();
	}

	public void OpenFb(){
		Application.OpenURL("https://social.example/game-page/");
	}

	public void OpenTwitter(){
		Application.OpenURL("https://microblog.example/game-page");
	}

	/// <summary>
	/// Persists the acknowledgement so that Start stops showing the consent window.
	/// </summary>
	public void GDPR_OkayConsent(){
		Database.instance.settings.gdprConsentShown = true;
		Database.instance.saveSettings();
	}

	public void ShowGDPRConsent(){
		gdprConsent.ShowWindow();
	}


}
