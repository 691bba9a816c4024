/*
 * A clickable level icon on the menu map. MenuController deactivates every icon when the menu
 * loads, then activates the unlocked ones and sets the state of the current one. A pointer press
 * acts only on an activated icon. OnClick saves the menu atmosphere time, plays the open-scene
 * clip, crossfades to the level's mixer snapshot and atmosphere, logs an analytics event, fades to
 * the level's scene and records the chosen animal in the save data.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;


[RequireComponent(typeof(Collider2D))]
[SelectionBase]
public class MenuAnimal : Selectable
{
    public HiddenObjectType hiddenObjectType;
    public Animator _animator;
    public GameObject questionMark;
    public SpriteRenderer _spriteRenderer;
    public AudioSource audioUnlock;


    /// <summary>
    /// Set only by Activate and Deactivate, and checked by OnClick in addition to the base
    /// Selectable's interactable flag.
    /// </summary>
    bool activated;

    public override void OnPointerDown ( UnityEngine.EventSystems.PointerEventData eventData )
    {
        base.OnPointerDown ( eventData );

        OnClick ();
    }

    void OnClick ()
    {
        if ( !activated )
            return;

        // Reads the atmosphere time before the level's atmosphere starts below.
        // MenuController.Awake resumes the menu track from this saved value.
        MenuController.instance.OnLevelSelected ();

        MenuController.PlayClip ( MenuController.instance.audioOpenScene );

        hiddenObjectType.gameScene.audioMixerSnapshot.TransitionTo ( 1.5f );
		AudioAtmosphere.Play ( hiddenObjectType.gameScene.atmosphereAudio, 0f );

        Analytics.CustomEvent ( "LevelStarted", new Dictionary<string, object> 
		{
			{ "level", GameData.Instance.GetLevelIndex( hiddenObjectType ) }
		} );

        AutoFade.LoadLevel ( hiddenObjectType.gameScene.sceneName, .3f, .3f, Color.black );
		        
        SaveManager.data.currentAnimal = hiddenObjectType;

        // The first-time flag is cleared and written with a single save, so later clicks skip this
        // block.
        if ( SaveManager.data.menuOpenedForFirstTime )
        {
            SaveManager.data.menuOpenedForFirstTime = false;

            SaveManager.Save ();
        }
    }

    /// <summary>
    /// With false, this shows the question mark, moves the virtual cursor onto the icon and swaps
    /// in the given animator controller. With true, it only hides the question mark.
    /// </summary>
    public void SetCompleted ( bool value, RuntimeAnimatorController animatorController = null )
    {
        if ( questionMark != null )
            questionMark.SetActive ( !value );

        if ( !value )
        {
			// Converts the icon's world position to a screen point, then shifts it so the screen
			// centre is the origin. For example, on a 1920x1080 screen an icon drawn at (960,540)
			// puts the cursor at (0,0).
			VirtualCursor.Instance.rectTransform.localPosition = RectTransformUtility.WorldToScreenPoint ( ProCamera2D.Instance.GameCamera, transform.position) - new Vector2 (Screen.width, Screen.height) * 0.5f;
            _animator.runtimeAnimatorController = animatorController;
        }
    }

    public void Deactivate ()
    {
        GetComponent<Collider2D> ().enabled = false;
		activated = false;
		questionMark.SetActive (false);
		interactable = false;
    }

    /// <summary>
    /// Shows the level's menu icon sprite and enables clicks; Deactivate undoes the clickability
    /// and hides the question mark.
    /// </summary>
    public void Activate ()
    {
        GetComponent<Collider2D> ().enabled = true;
		activated = true;
		interactable = true;
		_spriteRenderer.sprite = hiddenObjectType.menuIcon;
    }
}
