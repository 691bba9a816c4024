/*
 * A scene-select button. A press plays the Pressed animation, fades to gameScene's scene and
 * clears the first-time menu flag with one save. SetCompleted shows the check mark or the
 * exclamation mark, and for an unfinished scene it swaps in the given animator controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[SelectionBase]
public class MenuSceneButton : MonoBehaviour, IPointerDownHandler
{
    public GameScene gameScene;
    public Animator _animator;
    public GameObject checkMark;
    public GameObject exclamationMark;

    public void OnPointerDown ( PointerEventData eventData )
    {
        _animator.Play ( "Pressed" );

        AutoFade.LoadLevel ( gameScene.sceneName, .3f, .3f, Color.black );

        if ( SaveManager.data.menuOpenedForFirstTime )
        {
            SaveManager.data.menuOpenedForFirstTime = false;

            SaveManager.Save ();
        }
    }

    public void SetCompleted ( bool value, RuntimeAnimatorController animatorController = null )
    {
        checkMark.SetActive ( value );
        exclamationMark.SetActive ( !value );

        if ( !value )
        {
            _animator.runtimeAnimatorController = animatorController;
        }
    }
}
