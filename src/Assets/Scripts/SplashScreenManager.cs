/*
 * Initialises achievements when it awakes, then loads the menu scene immediately.
 */
using UnityEngine;

public class SplashScreenManager : MonoBehaviour
{
    void Awake ()
    {
		AchievementManager.Init ();

        UnityEngine.SceneManagement.SceneManager.LoadScene("menu");
    }
}
