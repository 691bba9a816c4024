/*
 * Animates and sounds one scene prop for a quest type. QuestController finds these props, fires
 * animator triggers on them and calls the play methods.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class QuestAnimation : MonoBehaviour {

    public HiddenObjectType type;
    bool unlocked;

    public AudioClip audioQuestAssigned;
    [Range(0,1)] public float questAssignedVolume = 1;

    public AudioClip audioQuestCompleted;
    [Range(0,1)] public float questCompletedVolume = 1;

    AudioSource audioSource;
    Animator animator;

    protected virtual void Awake()
    {
        // An AudioSource is added only when a clip is set. Each play method returns before
        // touching audioSource when its clip is null, so a prop with no clips never needs one.
        if(audioQuestAssigned != null || audioQuestCompleted != null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            // Uses the first mixer group matching "Animations".
            audioSource.outputAudioMixerGroup = AudioAtmosphere.GetMixer().FindMatchingGroups("Animations")[0];
            audioSource.playOnAwake = false;
        }
        animator = GetComponent<Animator>();
    }

    protected virtual void Start()
    {
        // The unlocked flag is set by QuestController.Init, and a Quest created by GetQuest starts
        // with it false. Init must therefore run before this Start, or the prop hides even for an
        // unlocked quest.
        if (!QuestController.Instance.GetQuest(type).unlocked)
        {
            gameObject.SetActive(false);
            return;
        }
    }

    public void SetTrigger(string name)
    {
        if (animator==null) return;
        animator.SetTrigger(name);
    }

    public void PlayAudioAssigned()
    {
        if (audioQuestAssigned==null) return;
        audioSource.clip = audioQuestAssigned;
        audioSource.volume = questAssignedVolume;
        audioSource.Play();
    }

    public void PlayAudioCompleted()
    {
        if (audioQuestCompleted == null) return;
        audioSource.clip = audioQuestCompleted;
        audioSource.volume = questCompletedVolume;
        audioSource.Play();
    }
}
