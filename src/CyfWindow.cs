/*
 * Animates a UI window open and closed with jjAction. ShowWindow activates the object and scales
 * it from zero to one, and HideWindow scales it to zero and then deactivates it. The two action
 * blueprints are built once in Awake and reused for every show and hide.
 */
using UnityEngine;

public class CyfWindow : MonoBehaviour
{
    const float animationDuration = 0.5f;
    jjAction.Blueprint hideWindowAction, showWindowAction;
    jjAction activeAction;

    // Use this for initialization
    void Awake()
    {
        hideWindowAction = jjAction.ScaleTo(Vector3.zero, animationDuration, jjAction.EaseType.SinInOut).setOnComplete(deactivateWindow);
        showWindowAction = jjAction.ScaleTo(Vector3.one, animationDuration, jjAction.EaseType.SinInOut);
    }
    
    public void ShowWindow()
    {
        // A show is ignored while the window is active or while an action is stored in
        // activeAction.
        if (gameObject.activeSelf || activeAction != null)
            return;

        gameObject.SetActive(true);

        // Starting from zero scale makes the window grow from nothing over 0.5 s.
        transform.localScale = Vector3.zero;

        activeAction = jjAction.AddAction(gameObject, showWindowAction);
    }

    public void HideWindow()
    {
        if (!gameObject.activeSelf || activeAction != null)
            return;

        // A hide starts only from an active window with no stored action; deactivation happens in
        // the blueprint's completion callback.
        activeAction = jjAction.AddAction(gameObject, hideWindowAction);
    }

    void deactivateWindow()
    {
        gameObject.SetActive(false);
    }

    public bool isActionActive()
    {
        return activeAction != null;
    }
}
