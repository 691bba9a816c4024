/*
 * Keeps a sound object alive through one scene load and destroys it once its AudioSource stops
 * after that load. Start unparents the object, because DontDestroyOnLoad works on root objects,
 * and subscribes to sceneLoaded.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioDestroyAfterPlayed : MonoBehaviour
{
    bool inNextScene = false;
    AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        transform.SetParent(null);
        DontDestroyOnLoad(this.gameObject);
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    void Update()
    {
        // Until a scene has loaded, the object stays even when silent; afterwards the first frame
        // without playback removes it.
        if (inNextScene && !audioSource.isPlaying)
        {
            Destroy(this.gameObject);
        }
    }

    void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        inNextScene = true;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }
}
