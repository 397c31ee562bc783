/*
 * Keeps one persistent audio object that gives every configured Sound its own AudioSource and a
 * name lookup. Background music is the entry named "jazz1", started in Start when the stored music
 * setting is on. Effects play by name through playSound, which honors the sound setting. The
 * static S wrappers spare callers the null check on Instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public Sound[] sounds;

    public static AudioManager Instance;

    private Dictionary<string, Sound> soundsDictionary = new Dictionary<string, Sound>();



    void Awake()
    {

        if (Instance == null)
        {

            Instance = this;

            DontDestroyOnLoad(gameObject);
        }

        else if (Instance != this)
        {

            // A duplicate destroys itself and returns before building sources, so only the first
            // instance fills soundsDictionary.
            Destroy(gameObject);

            return;
        }

        foreach (Sound sound in sounds)
        {

            sound.source = gameObject.AddComponent<AudioSource>();

            sound.source.clip = sound.clip;

            sound.source.volume = sound.volume;

            sound.source.loop = sound.loop;

            // Add throws on a repeated name, so every entry in sounds needs a distinct name.
            soundsDictionary.Add(sound.name, sound);
        }

        
    }

    void Start()
    {

        if (Database.instance.settings.music == true)
        {
            playBackgroundMusic();
        }

    }

    public void playBackgroundMusic()
    {
        foreach (Sound sound in sounds)
        {

            if (sound.name == "jazz1") 
            {

                //only play when not playing already

                if (sound.source.isPlaying == false)
                {

                    sound.source.Play();
                }
                

                return;
            }
        }


    }

    public void stopBackgroundMusic()
    {

        foreach (Sound sound in sounds)
        {

            if (sound.name == "jazz1") 
            {

                sound.source.Stop();


                return;
            }
        }


    }


    public void setBgMusicVolume(float volume)
    {
        // The indexer throws if no sound is named "jazz1", whereas the play and stop loops just do
        // nothing in that case.
        soundsDictionary["jazz1"].source.volume = volume;
    }


    public float getBgMusicVolume() {


        return soundsDictionary["jazz1"].source.volume;

    } 


    public void playSound(string name)
    {

        //first check sound settings
        if (Database.instance != null && !Database.instance.settings.sound)
        {
            return;
        }

        play(name);
    }

    private void play(string name) 
    {


        // PlayOneShot lets repeated calls overlap on the same source instead of restarting it.
        soundsDictionary[name].source.PlayOneShot(soundsDictionary[name].clip);
    }


    public void playCorrect()
    {
        playSound("correct");
    }

    public void playWrong() 
    {
        playSound("wrong");
    }




    public static void setBgMusicVolumeS(float volume)
    {

        if (Instance == null)
        {
            return;
        }

        Instance.setBgMusicVolume(volume);

    }

    public static void playSoundS(string name)
    {
        if (Instance == null)
        {
            return;
        }

        Instance.playSound(name);
    }


}
