/*
 * Calls the current Android activity's ShowAD and LevelVideo methods through the Unity player
 * class and ignores any exception these calls throw. A video request remembers its level index,
 * and the callback saves that level's unlock flag and hides its lock object.
 */
using System;
using UnityEngine;

public class Show : MonoBehaviour {
	public bool isActive;
    public GameObject[] Lock;
    private int x;
    
    void OnEnable () {
        if (isActive) {
        	    Debug.Log ("AD");
                try {
                    using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                        using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
                            jo.Call ("ShowAD");
                        }
                    }
                } catch (Exception) {
                }
            }
    }
	
    public void OnShowAD () {
    	    Debug.Log ("AD");
            try {
                using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                    using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
                        jo.Call ("ShowAD");
                    }
                }
            } catch (Exception) {
            }
    }
    
    public void OnBtnVideoClick (int y) {
        // Kept for LevelVideo_CallBack, which unlocks the level stored by the latest request.
        x = y;
        Debug.Log ("Video");
        try {
            using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity")) {
                    jo.Call ("LevelVideo");
                }
            }
        } catch (Exception) {
        }       
    }
    
    public void LevelVideo_CallBack () {
        // Writes the same LevelLock key that CheckLock reads, so the lock stays hidden on later
        // visits; x must be a valid index into Lock.
        PlayerPrefs.SetInt("LevelLock" + x, 1);
        Lock[x].SetActive(false);       
    }
}
