/*
 * Keeps one Quest record per hidden-object type and drives each quest from start to completion.
 * Awake, in a singleton, collects the scene's labels, quest animations and assigners. Init runs
 * once: it binds hidden objects to quests, decides which quests are unlocked, then restores saved
 * progress or picks a random set of objects for a fresh run. After that, finds go through
 * ObjectFound. A label click, through QuestCompletedAndConfirmed, closes the quest, updates the
 * save and ends the scene.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Quest
{
    public HiddenObjectType type;
    public bool unlocked;
    [HideInInspector] public int foundCount;
    [HideInInspector] public bool completed;
    [HideInInspector] public bool activated;
    [HideInInspector] public QuestLabel questLabel;
    public List<HiddenObject> hiddenObjects = new List<HiddenObject>();
    [HideInInspector] public List<QuestAnimation> questAnimations = new List<QuestAnimation>();

    public Quest(HiddenObjectType type)
    {
        this.type = type;
    }

    /// <summary>
    /// After Init trims the list, this is the number of objects the player must find.
    /// </summary>
    public int totalCount
    {
        get
        {
            return hiddenObjects.Count;
        }
    }
}

public class QuestController : MonoBehaviour {

    /// <summary>
    /// The first instance to wake wins; any later one destroys its own game object.
    /// </summary>
    public static QuestController Instance;
    public bool webGlDemo;
    public AudioPlayRandom foundAudio;
    public AudioSource foundAudioAll;
    public AudioSource audioQuestCompleted;
    public AudioSource audioQuestActivated;
    List<Quest> quests = new List<Quest>();
    QuestAssigner[] questAssigners;
    /// <summary>
    /// Lets Init run only once, whether Start or an earlier caller reaches it first.
    /// </summary>
    bool initialized;

    /// <summary>
    /// GetQuest creates a Quest for each label and animation type seen here. Init walks only the
    /// quests that exist when it runs, so these calls decide which types it processes.
    /// </summary>
    void Awake()
    {
        if (Instance != null) { Destroy(gameObject); return; }
        Instance = this;

        //labels
        QuestLabel[] labels = FindObjectsOfType<QuestLabel>();
        for (int i = 0; i < labels.Length; i++)
        {
            AssignLabel(labels[i]);
        }

        //animators
        QuestAnimation[] questAnimations = FindObjectsOfType<QuestAnimation>();
        for (int i = 0; i < questAnimations.Length; i++)
        {
            if (questAnimations[i] == null) continue;
            AssignAnimator(questAnimations[i], questAnimations[i].type);
        }

        //assigners
        questAssigners = FindObjectsOfType<QuestAssigner>();
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Order matters: objects are bound and hidden, unlocking is decided, then each unlocked quest
    /// is restored or freshly set up, and the save is written once at the end.
    /// </summary>
    public void Init()
    {
        if (initialized) return;
        initialized = true;

        HiddenObject[] hiddenObjects = FindObjectsOfType<HiddenObject>();

        // assign objects to quests
        for (int i = 0; i < quests.Count; i++)
        {
            for (int j = 0; j < hiddenObjects.Length; j++)
            {
                if (hiddenObjects[j].type == quests[i].type)
                {
                    quests[i].hiddenObjects.Add(hiddenObjects[j]);
                    // Every bound object starts hidden; later steps turn on only those in play.
                    hiddenObjects[j].gameObject.SetActive(false);
                }
            }
            //unlocked
            quests[i].unlocked = false;
            for (int j = 0; j < GameController.Instance.gameData.levels.Count; j++)
            {
                if (GameController.Instance.gameData.levels[j].unlockedAnimal == quests[i].type)
                {
                    quests[i].unlocked = true;
                    break;
                }
                else if (GameController.Instance.gameData.levels[j] == GameController.Instance.currentLevel)
                {
                    break;
                }
            }
        }
        
        for (int i=0; i< quests.Count; i++) {

            //Init
            if (!quests[i].unlocked && !GameController.Instance.testMode) continue;

            //repeating found
            if (SaveManager.data.ContainsHiddenObjectFound(quests[i].type) && !webGlDemo)
            {
                //repeating - quest started
                if (SaveManager.data.questsStarted.Contains(quests[i].type) && quests[i].type == SaveManager.data.currentAnimal)
                {
                    // Restores an already started quest at once, with force triggers and no
                    // assignment sound.
                    ActivateQuest(quests[i].type, true);
                }

                //repeating - other animals
                else if (quests[i].type != SaveManager.data.currentAnimal)
                {
                    //hide assigner
                    DisableQuest(quests[i].type);
                    if(SaveManager.data.completedAnimals.Contains(quests[i].type))
                    {
                        for (int k = 0; k < quests[i].questAnimations.Count; k++)
                        {
                            quests[i].questAnimations[k].SetTrigger("questCompletedForce");
                            GetQuestAssigner(quests[i].type).onComplete.Invoke();
                        }
                    }
                }

                // Saved DEACTIVATED objects are dropped so totalCount covers only this run's
                // objects. FOUND objects are replayed through ObjectFound. ObjectFound counts them
                // only if the quest was activated above; otherwise it returns false and they stay
                // hidden.
                List<HiddenObject> notFoundObjectsToDeactivate = new List<HiddenObject>();
                List<HiddenObject> foundObjects = new List<HiddenObject>();

                for (int j = 0; j < quests[i].hiddenObjects.Count; j++)
                {
                    switch (SaveManager.data.GetHiddenObjectFoundState(quests[i].type, quests[i].hiddenObjects[j].index))
                    {
                        case HiddenObjectState.DEACTIVATED:
                            notFoundObjectsToDeactivate.Add(quests[i].hiddenObjects[j]);
                            break;
                        case HiddenObjectState.ACTIVATED:
                            quests[i].hiddenObjects[j].gameObject.SetActive(true);
                            break;
                        case HiddenObjectState.FOUND:
                            foundObjects.Add(quests[i].hiddenObjects[j]);
                            break;
                    }
                }

                for (int j = 0; j < notFoundObjectsToDeactivate.Count; j++)
                {
                    quests[i].hiddenObjects.Remove(notFoundObjectsToDeactivate[j]);
                }
                for (int j = 0; j < foundObjects.Count; j++)
                {
                    ObjectFound(foundObjects[j], true);
                }
            }

            //brand new states
            else
            {
                //hide assigner
                if (quests[i].type != SaveManager.data.currentAnimal)
                {
                    DisableQuest(quests[i].type);
                    if (SaveManager.data.completedAnimals.Contains(quests[i].type))
                    {
                        for (int k = 0; k < quests[i].questAnimations.Count; k++)
                        {
                            quests[i].questAnimations[k].SetTrigger("questCompletedForce");
                            GetQuestAssigner(quests[i].type).onComplete.Invoke();
                        }
                    }
                }


                if(webGlDemo == false)
                {
                    for (int j = 0; j < quests[i].hiddenObjects.Count; j++)
                    {
                        SaveManager.data.HiddenObjectsFoundUpdate(quests[i].hiddenObjects[j].index, quests[i].type, HiddenObjectState.DEACTIVATED);
                    }
                }

                Utils.Shuffle(quests[i].hiddenObjects);
                // Trimming is skipped only when testMode and testShowAllHiddenObjects are both
                // true, or in webGlDemo. FloorToInt removes the smaller half: with 7 objects it
                // removes 3 and keeps 4.
                if (!GameController.Instance.testShowAllHiddenObjects || !GameController.Instance.testMode)
                {
                    if(webGlDemo == false)
                        quests[i].hiddenObjects.RemoveRange(0, Mathf.FloorToInt(quests[i].hiddenObjects.Count * 0.5f));
                }

                for (int j = 0; j < quests[i].hiddenObjects.Count; j++)
                {
                    quests[i].hiddenObjects[j].gameObject.SetActive(true);
                    if (webGlDemo == false)
                        SaveManager.data.HiddenObjectsFoundUpdate(quests[i].hiddenObjects[j].index, quests[i].type, HiddenObjectState.ACTIVATED);
                }
            }

            // Assumes every quest processed here has a label assigned.
            UpdateLabel(quests[i]);
        }

        SaveManager.Save();
    }

    /// <summary>
    /// Looks up the quest for a type, or creates and stores a new one, so any non-null type gets a
    /// Quest. A null type logs a warning and returns null.
    /// </summary>
    public Quest GetQuest(HiddenObjectType type)
    {
        if (type == null)
        {
            Debug.LogWarning("Trying to get null quest");
            return null;
        }
        //repeating
        for (int i = 0; i < quests.Count; i++)
        {
            if (quests[i].type != type) continue;
            return quests[i];
        }
        //not found
        Quest q = new Quest(type);
        quests.Add(q);
        return q;
    }

    /// <summary>
    /// Returns the first assigner with this type, or null. DisableQuest and ActivateQuest use the
    /// result unchecked, so every type they reach needs an assigner in the scene.
    /// </summary>
    public QuestAssigner GetQuestAssigner(HiddenObjectType type)
    {
        for (int i=0; i < questAssigners.Length; i++)
        {
            if (questAssigners[i].type != type) continue;
            return questAssigners[i];
        }
        return null;
    }

    public void DisableQuest(HiddenObjectType type)
    {
        QuestAssigner assigner = GetQuestAssigner(type);
        assigner.Disable();
    }

    /// <summary>
    /// Does nothing if the quest is already activated. It hides the question mark and shows the
    /// label, faded or at once. The sound and the questsStarted entry happen only the first time a
    /// type starts, so a restored quest, already listed, plays no sound. forceInstantly picks the
    /// silent "questAssignedForce" trigger.
    /// </summary>
    public void ActivateQuest(HiddenObjectType type, bool forceInstantly = false)
    {
        Quest quest = GetQuest(type);
        if (quest.activated) return;

        QuestAssigner assigner = GetQuestAssigner(type);
        assigner.questionMark.gameObject.SetActive(false);
        quest.activated = true;

        quest.questLabel.Show(forceInstantly);
        UpdateLabel(quest);

        if(SaveManager.data.currentAnimal == type)
        {
            UIController.instance.ShowCounterAndHelp();
        }

        if (!SaveManager.data.questsStarted.Contains(type))
        {
            audioQuestActivated.Play();
            SaveManager.data.questsStarted.Add(type);
            SaveManager.Save();
        }

        for (int i = 0; i < quest.questAnimations.Count; i++)
        {
            if (forceInstantly == false)
            {
                quest.questAnimations[i].PlayAudioAssigned();
                quest.questAnimations[i].SetTrigger("questAssigned");
            }
            else
            {
                quest.questAnimations[i].SetTrigger("questAssignedForce");
            }
        }
    }

    /// <summary>
    /// Returns false for a quest that is not activated, which HiddenObject uses to ignore the
    /// click. Otherwise it counts, saves and checks completion. Example: with 4 in play, the fourth
    /// find calls QuestCompleted instead of the single-find sound. forceInstantly mutes only that
    /// single-find sound, so restoring a fully found quest still runs QuestCompleted.
    /// </summary>
    public bool ObjectFound(HiddenObject hiddenObject, bool forceInstantly = false)
    {
        Quest quest = GetQuest(hiddenObject.type);
        if (!quest.activated) return false;

        quest.foundCount++;
        UpdateLabel(quest);

        SaveManager.SaveObjectFound(hiddenObject.type, hiddenObject.index);

        if (quest.foundCount>=quest.totalCount)
        {
            QuestCompleted(quest);
        }
        else if(forceInstantly == false)
        {
            foundAudio.PlayRandom();
        }
        return true;
    }

    /// <summary>
    /// Only shows the label's OK button and plays the all-found sound. The quest closes when the
    /// player clicks the label, which calls QuestCompletedAndConfirmed.
    /// </summary>
    void QuestCompleted(Quest quest)
    {
        quest.questLabel.Complete();
        foundAudioAll.Play();
        UIController.instance.HideHelp();
    }

    /// <summary>
    /// Plays the completion triggers and sounds and fires the assigner's onComplete. It then clears
    /// this type's saved object states and started marker, so a later visit takes the fresh branch
    /// in Init. Finally it records the animal as completed, saves and ends the scene.
    /// </summary>
    public void QuestCompletedAndConfirmed(HiddenObjectType type)
    {
        Quest quest = GetQuest(type);

        for (int i = 0; i < quest.questAnimations.Count; i++)
        {
            quest.questAnimations[i].SetTrigger("questCompleted");
            quest.questAnimations[i].PlayAudioCompleted();
        }

        quest.completed = true;
        GetQuestAssigner(quest.type).onComplete.Invoke();

        UIController.instance.HideCounterAndHelp();
        audioQuestCompleted.Play();
        SaveManager.data.DeleteHiddenObjectsFoundType(type);
        SaveManager.data.questsStarted.Remove(type);
        SaveManager.AnimalCompleted(GameController.Instance.gameData, type);
        SaveManager.Save();
        SceneCompleted();
    }

    public void SceneCompleted()
    {
        UIController.instance.SceneCompleted(true);
    }

    // COMPONENT ASSIGNING
    public void AssignAnimator(QuestAnimation animatorToAssign, HiddenObjectType type)
    {
        // Ignores an animation already listed for the type.
        if (GetQuest(type).questAnimations.Contains(animatorToAssign)) return;
        GetQuest(type).questAnimations.Add(animatorToAssign);
    }
    /// <summary>
    /// One label per type: a later label for the same type replaces the earlier one.
    /// </summary>
    public void AssignLabel(QuestLabel label)
    {
        Quest quest = GetQuest(label.type);
        quest.questLabel = label;
    }

    /// <summary>
    /// Writes "found/total", for example "2/4", on the label. The on-screen counter is updated only
    /// for the current animal's quest.
    /// </summary>
    void UpdateLabel(Quest quest)
    {
        quest.questLabel.UpdateLabel(quest.foundCount+"/"+quest.totalCount);
        if (SaveManager.data.currentAnimal == quest.type)
        {
            UIController.instance.UpdateCounter(quest.foundCount + "/" + quest.totalCount, quest.type.counterIcon);
        }
    }
}
