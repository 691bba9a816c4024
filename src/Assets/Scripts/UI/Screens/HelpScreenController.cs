/*
 * Runs the help screen: a shift puzzle built from the active quest's help asset and shuffled by a
 * saved number of steps, shown over a background chosen by the quest's scene. Completing the
 * puzzle records help state in the save. Leaving loads that quest's scene again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class HelpScreenController : MonoBehaviour {

    public VirtualInputModule virtualInputModule;
    public StandaloneInputModule standaloneInputModule;

    public Button closeButton;
    public Button completedButton;

    public ShiftPuzzle shiftPuzzle;

    public GameObject africaBackground;
    public GameObject arcticBackground;
    public GameObject forestBackground;
    public GameObject seaBackground;
    public GameObject jungleBackground;

    public List<GameObject> frames;

    public AudioClip audioBackToMenuCompleted;
    public AudioClip audioBackToMenuUncompleted;

    public GameObject appleTVMenuHelp;

    // Use this for initialization
    void Awake () {
        virtualInputModule.enabled = false;
        // Input goes through the standalone module here, with the virtual module off.
        standaloneInputModule.enabled = true;

        appleTVMenuHelp.SetActive(false);

        shiftPuzzle.Init(SaveManager.data.helpSystem.activeQuest.helpAsset);
        // The shuffle depth comes from the save and grows after every completion.
        shiftPuzzle.Shuffle(SaveManager.data.helpSystem.helpShuffleSteps);

        closeButton.gameObject.SetActive(true);
        completedButton.gameObject.SetActive(false);

        // At most one background is active, the one matching the scene enum. A scene outside these
        // five shows none.
        africaBackground.SetActive(SaveManager.data.helpSystem.activeQuest.gameScene.sceneEnum == GameScene.SceneEnum.AFRICA);
        arcticBackground.SetActive(SaveManager.data.helpSystem.activeQuest.gameScene.sceneEnum == GameScene.SceneEnum.ARCTIC);
        forestBackground.SetActive(SaveManager.data.helpSystem.activeQuest.gameScene.sceneEnum == GameScene.SceneEnum.FOREST);
        seaBackground.SetActive(SaveManager.data.helpSystem.activeQuest.gameScene.sceneEnum == GameScene.SceneEnum.SEA);
        jungleBackground.SetActive(SaveManager.data.helpSystem.activeQuest.gameScene.sceneEnum == GameScene.SceneEnum.JUNGLE);
    }

    /// <summary>
    /// Swaps the close button for the completed button and hides every frame, skipping null
    /// entries, then saves the help flags and sends an analytics event.
    /// </summary>
    public void Completed()
    {
        closeButton.gameObject.SetActive(false);
        completedButton.gameObject.SetActive(true);

        for (int i = 0; i < frames.Count; i++)
        {
            if(frames[i] == null)
            {
                continue;
            }
            frames[i].SetActive(false);
        }

        SaveManager.data.helpSystem.helpReadyToUnlock = true;
        SaveManager.data.helpSystem.helpUsed = true;
        // Each completion shuffles the next help deeper; for example 5 steps become 8.
        SaveManager.data.helpSystem.helpShuffleSteps += 3;
        SaveManager.Save();

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        eventData.Add("level", SaveManager.data.helpSystem.activeQuest.ToString() );
        UnityEngine.Analytics.Analytics.CustomEvent("HelpCompleted", eventData);
    }

    public void BackToGame()
    {
        if (SaveManager.data.helpSystem.helpReadyToUnlock)
        {
            MenuController.PlayClip(audioBackToMenuCompleted);
        }
        else
        {
            // The flag is set only in memory; this method does not call SaveManager.Save.
            SaveManager.data.helpSystem.helpNotCompleted = true;
            MenuController.PlayClip(audioBackToMenuUncompleted);
        }
        // Returns to the active quest's scene with a 0.3 s fade out and in.
        AutoFade.LoadLevel(SaveManager.data.helpSystem.activeQuest.gameScene.sceneName, 0.3f, 0.3f, Color.black);
    }

    void Update()
    {
        // Escape or the "Pause" button leaves the screen the same way as the back button.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Pause"))
        {
            BackToGame();
        }
    }
}
