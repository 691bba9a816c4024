/*
 * Gives a quest its starting point in the scene: a click activates the quest, and a question mark
 * floats over the prop while the quest can still be taken. It inherits the quest animation and
 * sound handling.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

[SelectionBase]
public class QuestAssigner : QuestAnimation, IPointerClickHandler {

    public CameraPosition cameraPosition;

    public Transform questionMarkPosition;

    GameObject _questionMark;
    /// <summary>
    /// Creates the question-mark prefab on first access, at questionMarkPosition and parented to
    /// this object, and reuses it afterwards.
    /// </summary>
    public GameObject questionMark
    {
        get
        {
            if(_questionMark == null)
            {
                _questionMark = Instantiate(GameController.Instance.gameData.questionMarkPrefab, questionMarkPosition.position, Quaternion.identity, transform);
            }
            return _questionMark;
        }
    }

    List<Animator> animators = new List<Animator>();

    [System.Serializable]
    public class TriggerEvent : UnityEngine.Events.UnityEvent { }
    public TriggerEvent onComplete;

    protected override void Awake()
    {
        // Runs first so the audio source and animator are ready.
        base.Awake();
        // The mark shows only for the current animal's quest and only while that quest is not
        // activated.
        if (SaveManager.data.currentAnimal == type && !QuestController.Instance.GetQuest(type).activated)
        {
            questionMark.SetActive(true);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // ActivateQuest returns at once if the quest is already activated, so repeat clicks do
        // nothing.
        QuestController.Instance.ActivateQuest(type);
    }

    public void Disable()
    {
        GetComponent<Collider2D>().enabled = false;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        // Editor-only marker showing where the question mark will appear.
        Gizmos.DrawSphere(questionMarkPosition.position, 0.3f);
    }
}
