/*
 * Registry of the CameraPosition children, exposed through a static Instance set in Awake.
 * UpdateCameraPositions leaves only the chosen position active, and GameController calls it
 * whenever the camera moves. OnDrawGizmos outlines each child in the editor.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections.Generic;
using UnityEngine;

public class CameraPositions : MonoBehaviour
{
    public static CameraPositions Instance;

    public List<CameraPosition> cameraPositions = new List<CameraPosition>();

    void Awake()
    {
        Instance = this;
        // Replaces any inspector-assigned entries. List order follows GetComponentsInChildren,
        // which finds only active children, and GameController indexes into this order.
        cameraPositions.Clear();
        cameraPositions.AddRange(GetComponentsInChildren<CameraPosition>());
    }

    public void UpdateCameraPositions(int activeIndex)
    {
        for (int i = 0; i < cameraPositions.Count; i++)
        {
            // An index outside the list, such as -1, deactivates every position.
            cameraPositions[i].gameObject.SetActive(i == activeIndex);
        }
    }

    private void OnDrawGizmos()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Gizmos.color = Color.red;
            // The three boxes share a height of 10.8, and their widths give width-to-height ratios
            // of 1.25, about 1.33 and about 1.78.
            Gizmos.DrawWireCube(transform.GetChild(i).position, new Vector3(13.5f, 10.8f, 0));
         Gizmos.color = Color.red;
          Gizmos.DrawWireCube(transform.GetChild(i).position, new Vector3(14.4f, 10.8f, 0));
           Gizmos.color = Color.red;
            Gizmos.DrawWireCube(transform.GetChild(i).position, new Vector3(19.2f, 10.8f, 0));
              Vector3 leftBoundarySize = new Vector3(1.5f, 3.8f, 0);
            // Places a 1.5 by 3.8 box whose top-right corner meets the top-right of the 13.5 by
            // 10.8 box: centre x = 6.75 - 0.75 = 6.0, y = 5.4 - 1.9 = 3.5.
            Gizmos.DrawWireCube(transform.GetChild(i).position + new Vector3(6.75f - leftBoundarySize.x * 0.5f, 5.4f - leftBoundarySize.y * 0.5f, 0), leftBoundarySize);
        }
    }
}
