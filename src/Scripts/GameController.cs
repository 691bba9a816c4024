/*
 * Scene controller that chooses the starting camera position and moves the camera between
 * positions. Start uses a camera index saved by the help system if one exists; otherwise it uses
 * the position of the QuestAssigner matching the current animal. It snaps ProCamera2D there, then
 * makes that position the only active one and the only camera target. If a help unlock is pending
 * for that quest, it marks the first ACTIVATED hidden object with helpMarker and clears the help
 * state in the save.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static GameController Instance;

    //TEST
    public bool testMode;
    [Range(0, 20)]
    public int testLevelIndex;

    public bool testShowAllHiddenObjects;
    public bool showFpsDisplay = false;
    public FPSDisplay fpsDisplay;

    [HideInInspector]
    public int cameraIndex = 0;

    public HelpMarker helpMarker;

    public AudioPlayRandom audioCameraMove;

    public GameData gameData
    {
        get
        {
            return GameData.Instance;
        }
    }

    /// <summary>
    /// In testMode the inspector index replaces the saved level number.
    /// </summary>
    public GameDataLevel currentLevel
    {
        get
        {
            if (testMode)
            {
                return gameData.levels[testLevelIndex];
            }
            else
            {
                return gameData.levels[SaveManager.data.currentLevel];
            }
        }
    }

    private bool dragging = false;

    private Vector3 mouseDownPos;

    private Vector3 mouseDragPos;

    private Vector3 cameraOrigin;

    void Awake()
    {
        Instance = this;
        fpsDisplay.gameObject.SetActive(showFpsDisplay);
    }

    void Start()
    {
        var questAssigner = GetActiveQuestAssigner();
        // The saved index is consumed: it is reset to -1 and saved, so it applies to one scene
        // start only. With neither source available, cameraIndex keeps 0.
        if (questAssigner != null && SaveManager.data.helpSystem.activeCameraIndex == -1)
        {
            cameraIndex = CameraPositions.Instance.cameraPositions.IndexOf(questAssigner.cameraPosition);
        }
        else if (SaveManager.data.helpSystem.activeCameraIndex != -1)
        {
            cameraIndex = SaveManager.data.helpSystem.activeCameraIndex;
            SaveManager.data.helpSystem.activeCameraIndex = -1;
            SaveManager.Save();
        }

        // The instant move puts the camera at the position with no pan; MoveCamera then makes that
        // position the follow target.
        ProCamera2D.Instance.MoveCameraInstantlyToPosition(CameraPositions.Instance.cameraPositions[cameraIndex].transform.position);
        CameraPositions.Instance.UpdateCameraPositions(cameraIndex);

        MoveCamera();

        UIController.instance.UpdateMoveButtons(true);
        helpMarker.Deactivate();
        if (SaveManager.data.helpSystem.helpReadyToUnlock && questAssigner != null && questAssigner.type == SaveManager.data.helpSystem.activeQuest)
        {
            QuestController.Instance.Init();
            var quest = QuestController.Instance.GetQuest(SaveManager.data.helpSystem.activeQuest);
            for (int i = 0; i < quest.hiddenObjects.Count; i++)
            {
                if (quest.hiddenObjects[i].GetState() == HiddenObjectState.ACTIVATED)
                {
                    helpMarker.Activate(quest.hiddenObjects[i]);
                    break;
                }
            }

            // Cleared whether or not an ACTIVATED object was found, so the pending unlock is
            // handled on one start only.
            SaveManager.data.helpSystem.helpReadyToUnlock = false;
            SaveManager.data.helpSystem.activeQuest = null;
            SaveManager.data.helpSystem.activeCameraIndex = -1;
            SaveManager.Save();
        }
    }

    /// <summary>
    /// Returns the first QuestAssigner, in FindObjectsOfType order, whose type equals the saved
    /// current animal; returns null when none matches.
    /// </summary>
    public QuestAssigner GetActiveQuestAssigner()
    {
        var questAssigners = FindObjectsOfType<QuestAssigner>();
        for (int i = 0; i < questAssigners.Length; i++)
        {
            if (SaveManager.data.currentAnimal == questAssigners[i].type)
            {
                return questAssigners[i];
            }
        }

        return null;
    }

    public void MoveCamera(int index, bool goingBack = false)
    {
        // Repeating the current index is ignored unless goingBack forces re-targeting.
        if (cameraIndex == index && !goingBack)
            return;

        cameraIndex = index;
        MoveCamera();
    }

    void MoveCamera()
    {
        // Clearing the targets first leaves the chosen position as the camera's only target.
        ProCamera2D.Instance.CameraTargets.Clear();
        CameraPositions.Instance.UpdateCameraPositions(cameraIndex);
        ProCamera2D.Instance.AddCameraTarget(CameraPositions.Instance.cameraPositions[cameraIndex].transform, 1, 1);
    }
}
