/*
 * Publishes the latest awakened cursor as Instance and caches its RectTransform.
 */
using UnityEngine;

public class VirtualCursor : MonoBehaviour
{
    public static VirtualCursor Instance;

    public RectTransform rectTransform;

    void Awake()
    {
        Instance = this;
        rectTransform = GetComponent<RectTransform>();
    }
}
