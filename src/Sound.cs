using UnityEngine;

/// <summary>
/// A named clip for AudioManager; source is the AudioSource it gets in Awake.
/// </summary>
[System.Serializable]
public class Sound
{
    public string name;
    public AudioClip clip;
    public float volume;
    public bool loop;
    public AudioSource source;
}
