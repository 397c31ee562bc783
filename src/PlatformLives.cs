/*
 * Shows each player's remaining lives as images; RemoveLife fades image i in and out in a
 * repeating ping-pong, then fades it out for good.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement; 

public class PlatformLives : MonoBehaviour {
	public Image[] lives;

	public void RemoveLife(int i){
		jjAction.AddAction (lives[i].gameObject, jjAction.Sequence (
            jjAction.FadeOutImage (0.2f, jjAction.EaseType.Pow2).setRepeatType(jjAction.RepeatType.FinitePingPong).setRepetitions(3),
            jjAction.FadeOutImage (0.2f, jjAction.EaseType.Pow2)
            ));
	}
}
