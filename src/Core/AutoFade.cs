/*
 * Fades to a colour, loads a scene and fades back, using one AutoFade object that is made on first
 * use and kept across scene loads. LoadLevel ignores calls during a fade-out; otherwise a
 * coroutine raises alpha to 1 over fadeOutTime seconds, loads the scene and lowers alpha to 0 over
 * fadeInTime. Fading is true only during the fade-out, so a new load may begin during a fade-in,
 * which StopAllCoroutines then cuts off.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AutoFade : MonoBehaviour
{
    static AutoFade _instance;

    public Color color;
    public float alpha;
    bool fading;

    static AutoFade Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("AutoFade").AddComponent<AutoFade>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    public static bool Fading
    {
        get { return Instance.fading; }
    }

    public static void LoadLevel(string levelName, float fadeOutTime, float fadeInTime, Color color)
    {
        if (Fading) return;
        Instance.color = color;
        Instance.StopAllCoroutines();
        Instance.StartCoroutine(Instance.Fade(levelName, fadeOutTime, fadeInTime));
    }

    IEnumerator Fade(string levelName, float fadeOutTime, float fadeInTime)
    {
        fading = true;
        while (alpha < 1)
        {
            yield return null;
            alpha = Mathf.Clamp(alpha + Time.deltaTime / fadeOutTime, 0, 1);
        }

        SceneManager.LoadScene(levelName);
        fading = false;

        while (alpha > 0)
        {
            yield return null;
            alpha = Mathf.Clamp(alpha - Time.deltaTime / fadeInTime, 0, 1);
        }
    }
}
