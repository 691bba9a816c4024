/*
 * Holds references to four other CameraPosition components; Start sets its own object active.
 */
using UnityEngine;

public class CameraPosition : MonoBehaviour
{
    public CameraPosition positionLeft;
    public CameraPosition positionRight;
    public CameraPosition positionTop;
    public CameraPosition positionDown;

    void Start()
    {
        gameObject.SetActive(true);
    }
}
