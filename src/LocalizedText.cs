/*
 * Fills the Text on this object once, in Awake, so a later LoadFile does not change texts already
 * on screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{

    public string key;
    public string prefix = string.Empty;
    public string postfix = string.Empty;

    void Awake()
    {
        Text text = GetComponent<Text>();
        if (LocalizationManager.instance != null)
        {
            text.text = prefix + LocalizationManager.instance.GetValue(key) + postfix;
        }
    }

}
