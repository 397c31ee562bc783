/*
 * On enable, hides a lock child once level x's unlock flag is 1.
 */
using UnityEngine;

public class CheckLock : MonoBehaviour {
	public int x;
    
    void OnEnable () {
        if (PlayerPrefs.GetInt("LevelLock" + x, 0) == 1) {
            transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        }
    }
}
