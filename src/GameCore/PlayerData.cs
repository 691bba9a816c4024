/*
 * Serializable save state: level progress, completed animals, flags, unlocked achievement IDs,
 * help-system values and per-object found states. Three private serialized fields sit behind
 * properties that create an empty instance on first read, so a save lacking them never hands
 * callers null. Hidden-object progress is keyed by type plus index. HiddenObjectsFoundUpdate
 * inserts or updates by that key and is used by SaveManager.SaveObjectFound.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
[PreferBinarySerialization]
public class PlayerData
{
    public int currentLevel;
    public bool menuOpenedForFirstTime = true;
    public bool cameraWasNotChanged = true;
    public List<HiddenObjectType> completedAnimals;
    public bool mapNewAnimalWasUnlocked;
    public HiddenObjectType lastCompletedAnimal;
    public HiddenObjectType currentAnimal;
    public bool gameCompleted;

    public bool appRated;

    /// <summary>
    /// SaveManager.SaveGUID creates this array when it is null and grows it by one element for each
    /// new ID; duplicates are not added.
    /// </summary>
    public string[] achievements;

    public float menuAtmoTime;

    public bool doubleClickHelpUsed;

    [SerializeField]
	private HelpSystemValues _helpSystem;

    [SerializeField]
    private List<HiddenObjectValue> _hiddenObjectsFound;

    [SerializeField]
    private List<HiddenObjectType> _questsStarted;

    public HelpSystemValues helpSystem
    {
        get
        {
            if(_helpSystem == null)
            {
                _helpSystem = new HelpSystemValues();
            }
            return _helpSystem;
        }

        set
        {
            _helpSystem = value;
        }
    }

    List<HiddenObjectValue> hiddenObjectsFound
    {
        get
        {
            if (_hiddenObjectsFound == null)
            {
                _hiddenObjectsFound = new List<HiddenObjectValue>();
            }
            return _hiddenObjectsFound;
        }

        set
        {
            _hiddenObjectsFound = value;
        }
    }

    public List<HiddenObjectType> questsStarted
    {
        get
        {
            if (_questsStarted == null)
            {
                _questsStarted = new List<HiddenObjectType>();
            }
            return _questsStarted;
        }

        set
        {
            _questsStarted = value;
        }
    }

    /// <summary>
    /// True when any entry has this type, whatever its index or state.
    /// </summary>
    public bool ContainsHiddenObjectFound(HiddenObjectType type)
    {
        for (int i = 0; i < hiddenObjectsFound.Count; i++)
        {
            if (hiddenObjectsFound[i].type == type)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns NONE when no entry matches both type and index.
    /// </summary>
    public HiddenObjectState GetHiddenObjectFoundState(HiddenObjectType type, int index)
    {
        for (int i = 0; i < hiddenObjectsFound.Count; i++)
        {
            if (hiddenObjectsFound[i].type == type && hiddenObjectsFound[i].index == index)
            {
                return hiddenObjectsFound[i].state;
            }
        }

        return HiddenObjectState.NONE;
    }


    public void DeleteHiddenObjectsFoundType(HiddenObjectType type)
    {
        // Matches are collected first and removed afterwards, because removing during the forward
        // index loop would skip the element after each removal.
        List<HiddenObjectValue> itemsToDelete = new List<HiddenObjectValue>();
        for (int i = 0; i < hiddenObjectsFound.Count; i++)
        {
            if (hiddenObjectsFound[i].type == type)
            {
                itemsToDelete.Add(hiddenObjectsFound[i]);
            }
        }

        for (int i = 0; i < itemsToDelete.Count; i++)
        {
            hiddenObjectsFound.Remove(itemsToDelete[i]);
        }
    }

    /// <summary>
    /// Example: (2, T, FOUND) overwrites the state of an existing entry with index 2 and type T, or
    /// appends a new entry if none exists. Through this method, each pair holds at most one entry.
    /// </summary>
    public void HiddenObjectsFoundUpdate(int index, HiddenObjectType type, HiddenObjectState state)
    {
        for (int i = 0; i < hiddenObjectsFound.Count; i++)
        {
            if (hiddenObjectsFound[i].type == type && hiddenObjectsFound[i].index == index)
            {
                hiddenObjectsFound[i].state = state;
                return;
            }
        }

        hiddenObjectsFound.Add(new HiddenObjectValue(index, type, state));
    }
}

[System.Serializable]
public class HelpSystemValues
{
    public HiddenObjectType activeQuest;
    /// <summary>
    /// -1 means no camera index is saved; GameController.Start tests for it and resets it back to
    /// -1 after use.
    /// </summary>
    public int activeCameraIndex = -1;
    public bool helpReadyToUnlock;
    public bool helpUsed;
    public bool helpNotCompleted; 
    public int helpShuffleSteps = 20;
}

[System.Serializable]
public class HiddenObjectValue
{
    public int index;
    public HiddenObjectType type;
    public HiddenObjectState state;

    public HiddenObjectValue(int index, HiddenObjectType type, HiddenObjectState state)
    {
        this.index = index;
        this.type = type;
        this.state = state;
    }
}
