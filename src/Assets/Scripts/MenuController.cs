/*
 * Runs the level-select menu scene. Awake switches to the standalone input module and resumes the
 * menu atmosphere at its saved time. It keeps one persistent AudioSource across scenes,
 * deactivates every MenuAnimal, then activates the icons for levels 0 through currentLevel. The
 * current level either plays a one-time unlock reveal or gets its active animator and completion
 * state. The other public methods are button targets that fade to other scenes, quit or wipe the
 * save. PlayClip is the static sound hook used by MenuAnimal.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Analytics;
using System.Collections;
using System.Collections.Generic;

public class MenuController : MonoBehaviour
{
    /// <summary>
    /// Overwritten by every Awake, so the most recently awakened controller is the one MenuAnimal
    /// reaches.
    /// </summary>
    public static MenuController instance;

    public bool testMode;

    [Range (0, 20)]
    public int testLevelIndex;

    public GameData gameData
    {
        get { return GameData.Instance; }
    }

    /// <summary>
    /// In test mode, testLevelIndex replaces saved progress. It must still be a valid index into
    /// gameData.levels, because Awake reads levels up to this value inclusive.
    /// </summary>
    int currentLevel
    {
        get
        {
            if ( testMode )
                return testLevelIndex;

            return SaveManager.data.currentLevel;
        }
    }

    public VirtualInputModule virtualInputModule;
    public StandaloneInputModule standaloneInputModule;

    public AnimationCurve animationCurve;

    /// <summary>
    /// The first menu's AudioSource is detached and kept alive with DontDestroyOnLoad. Later menu
    /// loads destroy their own copy, so only one source plays clips.
    /// </summary>
    public static AudioSource persistentAudio;

    public RuntimeAnimatorController activeButtonAnimator;
    public Button closeButton;
    public AudioSource persistentAudioSource;
    public AudioClip audioOpenScene;
	public Text versionText;

    MenuAnimal[] animals;

    void Awake ()
    {
        instance = this;

        closeButton.gameObject.SetActive ( true );

        virtualInputModule.enabled = false;
        standaloneInputModule.enabled = true;

        versionText.text = "v1.0.0";

		AudioAtmosphere.Play ( gameData.audioMenuAtmo, SaveManager.data.menuAtmoTime  );

        gameData.audioMixerSnapshotMenu.TransitionTo ( 1.5f );

        if ( persistentAudio == null )
        {
            persistentAudio = persistentAudioSource;
            persistentAudio.transform.SetParent ( null );
            DontDestroyOnLoad ( persistentAudio.gameObject );
        }
        else
        {
            Destroy ( persistentAudioSource.gameObject );
        }

        // Fills the cache that GetAnimalButton searches, so this must run before the unlock loop.
        animals = FindObjectsOfType<MenuAnimal> ();

        for ( int i = 0; i < animals.Length; i++ )
        {
            // Every icon starts inactive, so only levels up to currentLevel end up clickable.
            animals [i].Deactivate ();
        }

        // The bound is inclusive: with currentLevel 2, levels 0, 1 and 2 are activated, and only i
        // == 2 reaches the branches below.
        for ( int i = 0; i <= currentLevel; i++ )
        {
            GetAnimalButton ( gameData.levels [i].unlockedAnimal ).Activate ();

            // mapNewAnimalWasUnlocked is set and saved here, so the reveal runs once and later
            // loads take the else branch. Once gameCompleted is true, neither branch runs.
            if ( i == currentLevel && !SaveManager.data.mapNewAnimalWasUnlocked && !SaveManager.data.gameCompleted )
            {
                Debug.Log ( "Unlocking new level", GetAnimalButton ( gameData.levels [currentLevel].unlockedAnimal ).transform );

                if ( GetAnimalButton ( gameData.levels [i].unlockedAnimal ) != null )
                {
                    GetAnimalButton ( gameData.levels [i].unlockedAnimal ).SetCompleted ( false, activeButtonAnimator );
                }
                
				StartCoroutine ( ShowCoroutine ( GetAnimalButton ( gameData.levels [currentLevel].unlockedAnimal ).transform ) );

				GetAnimalButton ( gameData.levels [i].unlockedAnimal ).audioUnlock.Play ();

                SaveManager.data.mapNewAnimalWasUnlocked = true;

                SaveManager.Save ();
            }
            else if ( i == currentLevel && !SaveManager.data.gameCompleted && GetAnimalButton ( gameData.levels [i].unlockedAnimal ) != null )
            {
                GetAnimalButton ( gameData.levels [i].unlockedAnimal ).GetComponent<Animator> ().enabled = true;
                GetAnimalButton ( gameData.levels [i].unlockedAnimal ).SetCompleted ( IsAnimalCompleted ( gameData.levels [i].unlockedAnimal ), activeButtonAnimator );
            }
        }
    }

    void Update ()
    {
        if ( Input.GetKeyDown ( KeyCode.Escape ) )
        {
            Application.Quit ();
        }
    }

    /// <summary>
    /// Linear search that returns the first icon whose type matches, or null when none does.
    /// </summary>
    MenuAnimal GetAnimalButton ( HiddenObjectType type )
    {
        for ( int i = 0; i < animals.Length; i++ )
        {
            if ( animals [i].hiddenObjectType == type )
                return animals [i];
        }

        return null;
    }

    /// <summary>
    /// True if the type appears anywhere in the saved completed list; duplicates do not change the
    /// result.
    /// </summary>
    bool IsAnimalCompleted ( HiddenObjectType type )
    {
        for ( int i = 0; i < SaveManager.data.completedAnimals.Count; i++ )
        {
            if ( SaveManager.data.completedAnimals [i] == type )
                return true;
        }

        return false;
    }

    public void LoadScene ( string sceneName )
    {
        AutoFade.LoadLevel ( sceneName, .3f, .3f, Color.black );
    }

    /// <summary>
    /// Scales the target from zero to full size over one second along animationCurve. The target's
    /// Animator is disabled while the scale is driven here and re-enabled at the end.
    /// </summary>
    IEnumerator ShowCoroutine ( Transform target )
    {
        float elapsed = 0f,
        duration = 1f;

        Animator _animator = target.GetComponent<Animator> ();

        target.localScale = Vector3.zero;
        target.gameObject.SetActive ( true );

        if ( _animator != null )
            _animator.enabled = false;

        while ( true )
        {
            // Clamping makes elapsed land exactly on duration, so the equality check ends the
            // loop. For example, 0.98 + 0.05 clamps to 1.0. LerpUnclamped lets curve values above
            // 1 overshoot full size.
            elapsed = Mathf.Clamp ( elapsed + Time.deltaTime, 0f, duration );
			target.localScale = Vector3.LerpUnclamped( Vector3.zero, Vector3.one, animationCurve.Evaluate( elapsed/duration ) );

            if ( elapsed == duration )
                break;

            yield return new WaitForEndOfFrame ();
        }

        if ( _animator != null )
            _animator.enabled = true;
    }

    public void CloseApp ()
    {
        Application.Quit ();
    }

    public void OpenReset ()
    {
        AutoFade.LoadLevel ( "reset", .3f, .3f, Color.black );
    }

    /// <summary>
    /// YES wipes progress through ResetProgress; NO only logs.
    /// </summary>
    void OnDialogClose ( MNDialogResult result )
    {
        switch ( result )
        {
            case MNDialogResult.YES:
                Debug.Log ( "Yes button pressed" );
                ResetProgress ();
                break;
            case MNDialogResult.NO:
                Debug.Log ( "No button pressed" );
                break;
        }
    }

    /// <summary>
    /// Deletes the save, writes and saves default data, logs an analytics event and reloads the
    /// menu, so Awake rebuilds the map from fresh data.
    /// </summary>
    public void ResetProgress ()
    {
        SaveManager.Delete ();

        SaveManager.Instance.LoadDefaultData ();
        SaveManager.Save ();

        Analytics.CustomEvent("GameReseted");

        AutoFade.LoadLevel ( "menu", .3f, .3f, Color.black );
    }

    public void OpenAbout ()
    {
        AutoFade.LoadLevel ( "about", .3f, .3f, Color.black );
    }

    /// <summary>
    /// Uses the source kept by Awake. Assigning a new clip restarts playback, cutting off any clip
    /// already playing.
    /// </summary>
    public static void PlayClip ( AudioClip clip )
    {
        persistentAudio.clip = clip;
        persistentAudio.Play ();
    }

	public void OnLevelSelected()
	{
		SaveManager.data.menuAtmoTime = AudioAtmosphere.GetCurrentTime ();
	}
}
