/*
 * Plays its clips in shuffled order, either on demand or on a random timer. Awake creates one
 * child AudioSource per clip, copying playOnAwake, spatial blend and mixer group from this
 * object's AudioSource, and marks each child with AudioDestroyAfterPlayed. PlayRandom walks the
 * list through lastListIndex and calls Shuffle again once the end is passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioPlayRandom : MonoBehaviour
{
    AudioSource audioSource;

    public bool useRandomTime = false;

    public List<AudioClip> audioClips = new List<AudioClip>();

    List<AudioSource> audioSources = new List<AudioSource>();

    public float minTime = 2.0f;
    public float maxTime = 4.0f;
    /// <summary>
    /// -1 means nothing has played yet; otherwise it is the index of the next source to play.
    /// </summary>
    int lastListIndex = -1;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();

        for (int i = 0; i < audioClips.Count; i++)
        {
            GameObject go = new GameObject("audio - " + audioClips[i].name);
            go.transform.SetParent(transform);
            AudioSource source = go.AddComponent<AudioSource>();
            go.AddComponent<AudioDestroyAfterPlayed>();
            source.clip = audioClips[i];

            source.playOnAwake = audioSource.playOnAwake;
            source.spatialBlend = audioSource.spatialBlend;
            source.outputAudioMixerGroup = audioSource.outputAudioMixerGroup;
            audioSources.Add(source);
        }

        if (useRandomTime)
        {
            audioSources.Shuffle();
            StartCoroutine(RandomCoroutine());
        }
    }

    public void PlayRandom()
    {
        if (lastListIndex == -1 || lastListIndex >= audioSources.Count)
        {
            if (lastListIndex == -1)
            {
                audioSources.Shuffle();
            }

            // With more than two sources, a list that has been used up is shuffled until its first
            // entry differs from the source just played, which sits at lastListIndex - 1. Example:
            // after A, B, C, D, the next round cannot open with D.
            if (audioSources.Count > 2)
            {
                if (lastListIndex != -1)
                {
                    AudioSource lastAudioSource = audioSources[lastListIndex - 1];
                    while (true)
                    {
                        audioSources.Shuffle();
                        if (lastAudioSource != audioSources[0])
                            break;
                    }
                }

            }
            lastListIndex = 0;
        }

        // Plays, then advances, so a value equal to Count triggers the reshuffle branch on the
        // next call.
        audioSources[lastListIndex++].Play();
    }

    IEnumerator RandomCoroutine()
    {
        while (true)
        {
            // Random.Range with floats picks a wait between minTime and maxTime, 2 to 4 seconds by
            // default.
            float time = Random.Range(minTime, maxTime);

            yield return new WaitForSeconds(time);

            PlayRandom();
        }
    }
}
