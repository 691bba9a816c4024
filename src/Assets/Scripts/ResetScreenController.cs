/*
 * A confirmation screen for wiping progress. ResetProgress deletes the save, saves default data,
 * logs an analytics event and returns to the menu. Escape, the Pause button or Close return to the
 * menu with no change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ResetScreenController : MonoBehaviour
{
    void Awake ()
    {
    }

    public void Close ()
    {
        AutoFade.LoadLevel ( "menu", .3f, .3f, Color.black );
    }

    public void ResetProgress ()
    {
        SaveManager.Delete ();
        
        SaveManager.Instance.LoadDefaultData ();
        SaveManager.Save ();

        UnityEngine.Analytics.Analytics.CustomEvent ( "GameReseted" );

        Close ();
    }

    void Update ()
    {
        if ( Input.GetKeyDown ( KeyCode.Escape ) || Input.GetButtonDown ( "Pause" ) )
        {
            Close ();
        }
    }
}
