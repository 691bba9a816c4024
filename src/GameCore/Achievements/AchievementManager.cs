/*
 * Static front for achievements. Every public entry point calls Init first, which loads the
 * AchievementAsset once and calls AchievementBridge.Init. ReportAchievement records the ID through
 * SaveManager and forwards to the bridge only when the save reports a new entry, so repeated
 * reports stay local. Unlocked state is read from the saved ID array.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager {
    static AchievementAsset achievementAsset;

    const string ACHIEVEMENT_PATH = "Achievements";

    public static void Init()
    {
        if (achievementAsset == null)
        {
            achievementAsset = Resources.Load<AchievementAsset>(ACHIEVEMENT_PATH);
        }

        AchievementBridge.Init();
    }

    public static void ReportAchievement(string ID)
    {
        Init();

        // An unknown ID logs a warning and returns before anything is saved.
        Achievement achievement = achievementAsset.GetAchievement(ID);

        if (achievement == null) {
            Debug.LogWarning("Missing Achievement! " + ID);
            return;
        }

        if (SaveManager.SaveAchievement(achievement))
        {
            AchievementBridge.ReportAchievement(achievement);
        }
    }

    public static List<Achievement> GetAchievements()
    {
        Init();

        return achievementAsset.achievements;
    }

    public static List<Achievement> GetUnlockedAchievements()
    {
        Init();
        var arr = SaveManager.GetAchievements();

        // Returns null rather than an empty list when nothing is saved, so callers must check for
        // null.
        if (arr == null || arr.Length == 0) return null;

        List<Achievement> retAchievements = new List<Achievement>();
        for (int i = 0; i < arr.Length; i++)
        {
            // Blank saved IDs, and saved IDs that match no entry in the asset, are left out of the
            // result.
            if (arr[i] == null || arr[i].Length == 0) continue;
            var a = GetAchievement(arr[i]);
            if (a == null) continue;
            retAchievements.Add(a);
        }
        return retAchievements;
    }

    public static Achievement GetAchievement(string ID)
    {
        Init();

        return achievementAsset.GetAchievement(ID);
    }

    public static bool GetUnlockedAchievement(string ID)
    {
        var a = GetAchievement(ID);
        if (a == null)
        {
            Debug.Log("Achievement Manager / Achievement: " + ID + " not found!");
            return false;
        }

        return SaveManager.HasAchievement(a);
    }
}
