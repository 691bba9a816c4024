using System.IO;
using UnityEngine;
using UnityEngine.Analytics;

/* Adding an new option field.
 * ---------------------------
 * 1. Add a new variable to PlayerData class.
 * 2. Localize it so we can access it in any script by calling "data" and it's variable as a result
 * 3. Remember, only use serialized fields / properties, since we use Unity's JSON library.
 * 4. Next step is to add default option state in LoadDefaultData() method, since we need to reset them when new game is started. 
 */

public class SaveManager : MonoBehaviour
{
    private const string SAVE_DATA = "SAVE_DATA";

    static SaveManager _instance;
    public PlayerData _data;

    /// <summary>
    /// Created on first access. Init loads the save, so data is ready when this returns.
    /// </summary>
    public static SaveManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("SaveManager");
                _instance = go.AddComponent<SaveManager>();
                _instance.Init();
            }
            return _instance;
        }
    }

    // Localized save storage
    public static PlayerData data
    {
        get
        {
            return Instance._data;
        }

        set
        {
            Instance._data = value;
        }
    }

    void Init () 
	{
		DontDestroyOnLoad (gameObject);
		Load ();
	}

    void Check()
    {
    }

    #region load / save system

    /// <summary>
    /// Writes the whole PlayerData as JSON to saveData.json under persistentDataPath, replacing the
    /// previous file.
    /// </summary>
    public static void Save ()
	{
        Instance.Check();
		string json = JsonUtility.ToJson (Instance._data);
		StreamWriter sw = File.CreateText (Application.persistentDataPath + "/saveData.json");
		sw.Write (json);
		sw.Close ();
	}

	/// <summary>
	/// With no save file present, defaults are used instead.
	/// </summary>
	public void Load ()
	{
		if (File.Exists (Application.persistentDataPath + "/saveData.json")) {
			string json = File.ReadAllText (Application.persistentDataPath + "/saveData.json");
			_data = JsonUtility.FromJson (json, typeof(PlayerData)) as PlayerData;
		} else
		{
            LoadDefaultData();
        }
    }

    /// <summary>
    /// Removes only the file. The data in memory stays until the next Load.
    /// </summary>
    public static void Delete()
    {
        if (File.Exists(Application.persistentDataPath + "/saveData.json"))
        {
            File.Delete(Application.persistentDataPath + "/saveData.json");
            Debug.Log("Save data deleted");
        }
        else
        {
            Debug.Log("Save data does not exist");
        }

    }
    #endregion

    #region Hidden Objects

    /// <summary>
    /// A repeated completion of the same animal returns early, so nothing is saved or sent twice.
    /// Progress happens only when the animal belongs to the current level. With 5 levels, finishing
    /// level 4 completes the game; any earlier level unlocks the next.
    /// </summary>
    public static void AnimalCompleted(GameData gameData, HiddenObjectType type)
    {
        Debug.Log("Animal completed");
        if (data.completedAnimals.Contains(type))
            return;

        data.completedAnimals.Add(type);
        data.lastCompletedAnimal = type;
        Save();

        Debug.Log("Level completed");
        // The reported level is -1 for an animal found in no level.
        Analytics.CustomEvent("LevelCompleted", new System.Collections.Generic.Dictionary<string, object>
         {
             { "level", gameData.GetLevelIndex(type) }
         });

        if (gameData.GetLevelIndex(type) == data.currentLevel)
        {
            if(data.currentLevel == gameData.levels.Count - 1)
            {
                GameCompleted();
            }
            else
            {
                UnlockNextLevel();
            }
        }
    }


    static void GameCompleted()
    {
        Debug.Log("Game completed");
        Analytics.CustomEvent("GameCompleted");
        data.lastCompletedAnimal = null;
        data.gameCompleted = true;
        Save();

        // UNDER_LEAVES is reported only when help was never used during the game.
        if(!data.helpSystem.helpUsed)
        {
            AchievementManager.ReportAchievement("UNDER_LEAVES");
        }
    }

    static void UnlockNextLevel()
    {
        data.mapNewAnimalWasUnlocked = false;
        // Saved immediately, so the unlock survives a restart.
        data.currentLevel++;
        Save();
    }

    public static void SaveObjectFound(HiddenObjectType type, int index)
    {
        // In webGlDemo mode found objects are neither recorded nor saved.
        if (QuestController.Instance.webGlDemo)
            return;

        data.HiddenObjectsFoundUpdate(index, type, HiddenObjectState.FOUND);
        Save();
    }

    #endregion

    /* GUID  arrays */

    /// <summary>
    /// Returns whenever array contains.
    /// </summary>
    protected static bool HasGUID(string[] array, string guid)
    {
        // Make sure that everything is alright
        Instance.Check();
        // A null or empty array or guid gives false. The search runs from the last element to the
        // first.
        if (array == null || array.Length == 0 || string.IsNullOrEmpty(guid))
            return false;

        // Go through all saved values
        for (int i = array.Length, imax = 0; i-- > imax;)
            if (array[i] == guid)
                return true; // We have our value

        // Nothing was found
        return false;
    }

    /// <summary>
    /// Saves the specified GUID into the array. Returns 'true' if something has changed.
    /// </summary>
    protected static bool SaveGUID(ref string[] array, string guid)
    {
        // Make sure that everything is alright
        Instance.Check();
        // An empty guid is never stored. A duplicate returns false and leaves the array unchanged.
        if (string.IsNullOrEmpty(guid))
            return false;

        // If we don't have any IDs yet, create a new array
        if (array == null) { array = new string[] { guid }; return true; }

        // Store the number of already saved IDs
        var count = array.Length;

        // Go through all saved values
        for (var i = 0; i < count; ++i)
            if (array[i] == guid)
                return false; // We already have this GUID in our array

        // Resize the array
        System.Array.Resize<string>(ref array, count + 1);
        // The array grows by one per new ID. With 3 IDs it becomes length 4 and the new ID goes at
        // index 3.
        array[count] = guid;
        return true;
    }

    #region Achievements

    public static bool SaveAchievement(Achievement achievement)
    {
        return SaveAchievement(achievement.ID);
    }

    public static bool SaveAchievement(string GUID)
    {
        // Passed by ref so a new or resized array is stored back into PlayerData. The file is
        // written only when something changed.
        if (!SaveGUID(ref data.achievements, GUID)) return false;
        Save();
        return true;
    }

    public static bool HasAchievement(Achievement achievement)
    {
        return HasAchievement(achievement.ID);
    }

    public static bool HasAchievement(string guid)
    {
        return HasGUID(data.achievements, guid);
    }

    /// <summary>
    /// Null until the first achievement is saved.
    /// </summary>
    public static string[] GetAchievements()
    {
        return data.achievements;
    }


    #endregion

    /// <summary>
    /// Builds a fresh new-game state. hiddenObjectsFound is left null here; its getter creates the
    /// list on first use.
    /// </summary>
    public void LoadDefaultData()
    {
        _data = new PlayerData();

        _data.currentLevel = 0;
        _data.completedAnimals = new System.Collections.Generic.List<HiddenObjectType>();
        _data.menuOpenedForFirstTime = true;
        _data.cameraWasNotChanged = true;
        _data.mapNewAnimalWasUnlocked = false;
        _data.lastCompletedAnimal = null;
        _data.currentAnimal = null;
        _data.gameCompleted = false;
        _data.appRated = false;
        _data.menuAtmoTime = 0;
        _data.doubleClickHelpUsed = false;
        _data.questsStarted = new System.Collections.Generic.List<HiddenObjectType>();
        _data.helpSystem = new HelpSystemValues();
    }
}
