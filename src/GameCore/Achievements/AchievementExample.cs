/*
 * Reports the achievement whose ID is set in the inspector as soon as Start runs.
 * AchievementKeyProperty is an empty attribute.
 */
using UnityEngine;

public class AchievementKeyProperty: PropertyAttribute
{
}

public class AchievementExample : MonoBehaviour
{
    [AchievementProperty]
    public string achievementID;

    public void Start()
    {
        AchievementManager.ReportAchievement(achievementID);
    }
}
