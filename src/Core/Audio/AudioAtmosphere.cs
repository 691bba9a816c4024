/*
 * Plays one looping background clip at a time through a scene-surviving singleton, crossfading
 * from the previous clip over three seconds. The instance property builds the host object and
 * loads the mixer on first use. currentAudioSource then builds a child AudioSource that starts
 * silent and is routed to the first mixer group matching "Atmosphere". Play starts a CrossFade
 * coroutine that hands the live source to oldSource and clears the field, so the next access
 * creates a fresh source. The coroutine ramps the two volumes in opposite directions and then
 * destroys the old source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class AudioAtmosphere : MonoBehaviour
{
    private const float fadeDuration = 3.0f;

    private static AudioAtmosphere _instance;

    private AudioMixer mixer;
    private AudioSource _currentAudioSource;

    AudioSource oldSource;

    static AudioAtmosphere instance
    {
        get
        {
            // Built on first access, and OnDestroy clears _instance, so a destroyed instance is
            // rebuilt the next time anything calls a static method.
            if(_instance == null)
            {
                _instance = new GameObject("AudioAtmosphere").AddComponent<AudioAtmosphere>();
                _instance.mixer = Resources.Load("MasterMixer") as AudioMixer;
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    AudioSource currentAudioSource
    {
        get
        {
            // CrossFade nulls the field on purpose, so each crossfade gets a newly built source
            // here; volume 0 lets it fade in from silence.
            if(_currentAudioSource == null)
            {
                GameObject go = new GameObject("AudioAtmosphereSource");
                go.transform.SetParent(this.transform);
                _currentAudioSource = go.AddComponent<AudioSource>();
                _currentAudioSource.playOnAwake = false;
                _currentAudioSource.loop = true;
                _currentAudioSource.spatialBlend = 0;
                _currentAudioSource.volume = 0;
                _currentAudioSource.outputAudioMixerGroup = mixer.FindMatchingGroups("Atmosphere")[0];
            }
            return _currentAudioSource;
        }
    }

	public static void Play(AudioClip clip, float startTime = 0, bool restartIfPlaying = false)
    {
        // The check reads the current source, which during a fade already holds the new clip, so
        // repeating the same Play mid-fade also returns early.
        if(clip == instance.currentAudioSource.clip && !restartIfPlaying)
        {
            return;
        }

        // An interrupted fade destroys its fading-out source. The partly faded-in source becomes
        // the next fade's old source, and on the first frame its volume is set straight from the 1
        // - t formula.
        if(instance.crossFadeCoroutine != null)
        {
            if(instance.oldSource != null)
            {
                Destroy(instance.oldSource.gameObject);
            }
            instance.StopAllCoroutines();
        }
        instance.crossFadeCoroutine = instance.StartCoroutine(instance.CrossFade(clip, startTime));
    }

    void OnDestroy()
    {
        _instance = null;
    }

    Coroutine crossFadeCoroutine;

    IEnumerator CrossFade(AudioClip newClip, float startTime = 0)
    {
        oldSource = currentAudioSource;
        _currentAudioSource = null;

        currentAudioSource.clip = newClip;
        currentAudioSource.time = startTime;
        currentAudioSource.Play();

        float timeElapsed = 0.0f;

        // Example at 60 fps: each step adds about 0.0167 s, and at 1.5 s both volumes are 0.5. The
        // clamp makes the last step land on exactly 0 and 1, which ends the loop.
        while(timeElapsed < fadeDuration)
        {
            yield return new WaitForEndOfFrame();
            timeElapsed = Mathf.Clamp(timeElapsed + Time.deltaTime, 0, fadeDuration);
            oldSource.volume = 1 - (timeElapsed / fadeDuration);
            currentAudioSource.volume = timeElapsed / fadeDuration;
        }

        Destroy(oldSource.gameObject);
        oldSource = null;
        // Clearing this tells Play that no fade is running, so the next Play skips the interrupt
        // branch.
        crossFadeCoroutine = null;
    }

    public static float GetCurrentTime()
    {
        return instance.currentAudioSource.time;
    }

    public static AudioMixer GetMixer()
    {
        return instance.mixer;
    }
}
