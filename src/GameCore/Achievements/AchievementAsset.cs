/*
 * Defines achievements with one ID string per platform, kept in a ScriptableObject loaded lazily
 * from Resources under "Achievements". GetAchievement returns the first entry whose ID equals the
 * argument.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Achievement{
    public string name;
    public string ID;

    public string AppleID;
    public string MacID;
    public string SteamID;
    public string GooglePlayID;
    public bool hidden;
}

public class AchievementAsset : ScriptableObject {
    static AchievementAsset _instance;

    public List<Achievement> achievements;

    public static AchievementAsset Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<AchievementAsset>("Achievements");
            }
            return _instance;
        }
    }

    public Achievement GetAchievement(string ID) {
        if(achievements == null)
        {
            return null;
        }

        for (int i = 0, n = achievements.Count; i < n; i++)
        {
            // Null entries and blank IDs are skipped, so a search for null or an empty string
            // always returns null.
            if (achievements[i] == null || achievements[i].ID == null || achievements[i].ID.Length == 0)
                continue;
            if (achievements[i].ID == ID)
                return achievements[i];
        }

        return null;
    }
}
