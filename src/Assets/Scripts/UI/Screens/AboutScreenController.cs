using UnityEngine;
using UnityEngine.UI;

public class AboutScreenController : MonoBehaviour {

    public Text versionText;

    public GameObject appleTVMenuHelp;

    void Awake()
    {
        appleTVMenuHelp.SetActive(false);
#if UNITY_EDITOR
    versionText.text = "DEBUG";
#else
        versionText.text = "v1.0.0";
#endif
    }

    public void Close()
    {
        AutoFade.LoadLevel("menu", 0.3f, 0.3f, Color.black);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Pause"))
        {
            Close();
        }
    }
}
