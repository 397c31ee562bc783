/*
 * Holds the game's settings and challenge lists in memory and stores each as JSON in its own file
 * under the persistent data folder. One copy survives scene loads and is reached through the
 * static instance. Awake reads both files, then forces the language and saves. A file that is
 * missing or fails to parse is replaced by saved defaults. Other scripts change the public data
 * and then call saveSettings or saveChallenges to write it back.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.UI;

public class Database : MonoBehaviour {
	public static Database instance;
	public SettingsData settings;
	public ChallengesData challenges;
	public Temporary temp;

	private const string settingsFile = "cyfsettings";
	private const string challengesFile= "cyfchallenges";
	private string settingsFilePath;
	private string challengesFilePath;

	void Awake() {
		// The first copy becomes the shared instance; any later copy destroys its own game object.
		if (instance == null) {
			instance = this;

			DontDestroyOnLoad(gameObject);
			settingsFilePath = Application.persistentDataPath + "/" + settingsFile;
            challengesFilePath = Application.persistentDataPath + "/" + challengesFile;

			read();

			// Set after read(), so the saved settings are kept and only the language is forced.
			instance.settings.lang = "chinese";
			instance.settings.langSelected = true;
			instance.saveSettings();

			temp = new Temporary();
		} else if (instance != this) {
			Destroy(gameObject);
		}
	}

	public void read() {
		readSettings();
		readChallenges();
    }
	
	public void readSettings() {
		if (!File.Exists(settingsFilePath)) {
			createSettings();
		}

		// Also runs after createSettings, so a missing file is first written with defaults and
		// then read back. An ArgumentException from parsing replaces the data with defaults.
		try {
			settings = JsonUtility.FromJson<SettingsData>(File.ReadAllText(settingsFilePath));
		} catch (ArgumentException) {
			createSettings();
		}
    }
	
	public void readChallenges() {
		if (!File.Exists(challengesFilePath)) {
			createChallenges();
		}

		try {
			challenges = JsonUtility.FromJson<ChallengesData>(File.ReadAllText(challengesFilePath));
		} catch (ArgumentException) {
			createChallenges();
		}
    }
	
	public void saveSettings() {
		File.WriteAllText(settingsFilePath, JsonUtility.ToJson(settings));
	}
	
	public void saveChallenges() {
		File.WriteAllText(challengesFilePath, JsonUtility.ToJson(challenges));
    }

	public void createSettings() {
		settings = new SettingsData();
		settings.music = true;
		settings.sound = true;
		settings.firstRun = true;
		settings.langSelected = false;
		settings.fbLiked = false;
		settings.snow = false;
		settings.lang = "english";
		settings.nonPersonalizedAds = false;
		settings.gdprConsentShown = false;
		saveSettings();
    }
	
	public void createChallenges() {
		challenges = new ChallengesData();
		challenges.userChallenges = new List<string>();
		challenges.defaultChallenges = new List<string>();
		// Default entries are keys CH_1 up to CH_N, where N is CYF.DEFAULT_CHALLANGES_COUNT; with
		// 3 that gives CH_1, CH_2 and CH_3, which the challenge editor later shows as localized
		// text.
		for (int i = 1; i <= CYF.DEFAULT_CHALLANGES_COUNT; i++) {
			challenges.defaultChallenges.Add("CH_" + i);
		}
		saveChallenges();
    }
}
