/*
 * Keeps one persistent table that maps text keys to strings in the current language. The table is
 * loaded from a JSON resource file and read by key. The first instance becomes the static
 * singleton and survives scene loads. LoadFile replaces the whole table, and the language picker
 * calls it again after a choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{

    public static LocalizationManager instance;

    private Dictionary<string, string> localizedText;
    private const string textNotFoundString = "404";

    // Use this for initialization

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            // A copy from a reloaded scene destroys itself and returns before loading, so the
            // first instance's table stays in place.
            Destroy(gameObject);
            return;
        }

        // Reads the saved language from Database, so Database.instance must already exist when
        // this Awake runs.
        LoadFile("Langs/" + Database.instance.settings.lang);
    }

    public void LoadFile(string fileName)
    {
        // A fresh dictionary on each call, so no keys from the previous language linger.
        localizedText = new Dictionary<string, string>();
        TextAsset file = Resources.Load(fileName) as TextAsset;
        if (file != null)
        {
            string file_as_string = file.text;

            LocalizationData data = JsonUtility.FromJson<LocalizationData>(file_as_string);

            for (int i = 0; i < data.items.Length; i++)
            {
                localizedText.Add(data.items[i].key, data.items[i].value);
            }
        }
        else
        {
            Debug.LogError("Cannot open localized text file: " + fileName);
        }

        // Language names are added in their own spelling whatever file loads, even when no file
        // was found.
        localizedText.Add("ENGLISH", "English");
        localizedText.Add("RUSSIAN", "Русский");
        localizedText.Add("SPANISH", "Español");
        localizedText.Add("GERMAN", "Deutsch");
        localizedText.Add("PORTUGUESE", "Português");
        localizedText.Add("FRENCH", "Français");
    }

    public string GetValue(string key)
    {
        if (localizedText == null)
        {
            return textNotFoundString;
        }

        if (localizedText.ContainsKey(key))
        {
            return localizedText[key];
        }
        else
        {
            return textNotFoundString;
        }
    }
}
