/*
 * Wraps Unity's Social API; OpenGameCenter logs and then opens the Social achievements UI.
 */
using UnityEngine;

public class AchievementBridge : MonoBehaviour {
    public static void OpenGameCenter()
    {
        Debug.Log("Show achievement UI");
        UnityEngine.Social.ShowAchievementsUI();
    }

    public static void Init()
    {
    }

    public static void ReportAchievement(Achievement achievement, double progress = 100)
    {
        if (Social.localUser.authenticated)
        {
        }
    }
}
