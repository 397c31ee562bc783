/// <summary>
/// Saved settings; Database reads and writes them as JSON.
/// </summary>
[System.Serializable]
public class SettingsData {
	public bool music, sound, firstRun, langSelected, fbLiked, snow, nonPersonalizedAds, gdprConsentShown;
	public string lang;
}
