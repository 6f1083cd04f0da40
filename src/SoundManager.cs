/*
 * Plays menu sound effects through the single AudioSource on this object, exposed as a scene-wide
 * Instance set in Awake. Play, PlayInLoop and PlayAtVolume do nothing while the SoundFX preference
 * is off or the clip or source is missing.
 */
using UnityEngine;



public class SoundManager : MonoBehaviour {

    public static SoundManager Instance;

    AudioSource MenuSoundAudioSource;
    
    void Awake()
    {
        Instance = this;

        MenuSoundAudioSource = GetComponent<AudioSource>();
        if (MenuSoundAudioSource == null)
        {
            Debug.LogError("[SoundManager] Please attach an AudioSource component to the SoundManager gameobject");
        }
    }  

    public void SetPitch(float p)
    {
        // Pitch applies to every sound played on this shared source, one-shots and the looped clip
        // alike.
        MenuSoundAudioSource.pitch = p;
    }

    public void Play(AudioClip clip)
    {
        // Test if SoundFX are activated in the preferences
        if (!UserConfig.SoundFX)
            return;
        
        if (MenuSoundAudioSource != null && clip != null)
        {
            // PlayOneShot layers the clip over whatever is already playing instead of replacing
            // the source's clip.
            MenuSoundAudioSource.PlayOneShot(clip);
        }
    }

    public void PlayInLoop(AudioClip clip)
    {
        // Test if SoundFX are activated in the preferences
        if (!UserConfig.SoundFX)
            return;

        Debug.Log("Looping...");
        if (MenuSoundAudioSource != null && clip != null)
        {
            MenuSoundAudioSource.loop = true;
            MenuSoundAudioSource.clip = clip;
            MenuSoundAudioSource.Play();
        }
    }

    public void StopLooping()
    {
        // StopLooping does not check the SoundFX preference, so a loop can still be stopped after
        // sound effects are turned off.
        MenuSoundAudioSource.loop = false;
        MenuSoundAudioSource.Stop();
    }

    public void PlayAtVolume(AudioClip clip, float volume)
    {
        // Test if SoundFX are activated in the preferences
        if (!UserConfig.SoundFX)
            return;

        if (MenuSoundAudioSource != null && clip != null)
        {
            MenuSoundAudioSource.PlayOneShot(clip, volume);
        }
    }


}
