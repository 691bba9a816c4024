/*
 * Global game configuration, loaded lazily from Resources under "GameData", holding the level list
 * plus a prefab and menu audio references. GetLevelIndex maps an animal to its level position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class GameData : ScriptableObject
{
    private static GameData _instance;

    public GameObject questionMarkPrefab;

    public List<GameDataLevel> levels;

    public AudioClip audioMenuAtmo;

    public AudioMixerSnapshot audioMixerSnapshotMenu;

    public static GameData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load<GameData>("GameData");
            }
            return _instance;
        }
    }

    public int GetLevelIndex(HiddenObjectType hiddenObjectType)
    {
        // Linear scan where the first match wins; returns -1 when no level unlocks that animal.
        for (int i = 0; i < levels.Count; i++)
        {
            if (levels[i].unlockedAnimal == hiddenObjectType)
            {
                return i;
            }
        }

        return -1;
    }
}
