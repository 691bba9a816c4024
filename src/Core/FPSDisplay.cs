/*
 * Shows frames per second from a frame time smoothed a tenth per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    public Text label;
    float deltaTime;

    void Update()
    {
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        label.text = string.Format("{0:0.} fps", 1.0f / deltaTime);
    }
}
