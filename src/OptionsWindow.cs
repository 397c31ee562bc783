/*
 * Labels the language button with the localized LANG string when the window starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsWindow : MonoBehaviour {

	public CyfButton langBtn;

	void Start () {
		updateButtons();
	}

	void updateButtons(){
		langBtn.SetText("Language: " + LocalizationManager.instance.GetValue("LANG"));
	}
}
