/*
 * Sways each child of this object around its starting z rotation with a sine wave. Each child gets
 * its own random speed, size and phase, so the leaves move out of step. Updates stop while the
 * object is off screen.
 */
using UnityEngine;

public class LeafAnimation : MonoBehaviour {

    Transform[] leafs;
    float[] randSpeed;
    float[] randSize;
    float[] startRotation;
    float[] startOffset;
    float time;
    public float minSpeed = 0.8f;
    public float maxSpeed = 1.2f;
    public float minSize = 0.8f;
    public float maxSize = 1.2f;

    void Awake()
    {
        leafs = new Transform[transform.childCount];
        randSpeed = new float[transform.childCount];
        randSize = new float[transform.childCount];
        startRotation = new float[transform.childCount];
        startOffset = new float[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            leafs[i] = transform.GetChild(i);
            randSpeed[i] = Random.Range(minSpeed, maxSpeed);
            randSize[i] = Random.Range(minSize, maxSize);
            startRotation[i] = leafs[i].localRotation.eulerAngles.z;
            // A random phase from 0 to 2π sets where in its sine cycle each leaf starts.
            startOffset[i] = Random.Range(0, 2 * Mathf.PI);
        }
    }

	// Update is called once per frame
	void Update () {
        time += Time.deltaTime;
        // The child count must stay as it was in Awake, since the arrays were sized then.
        for (int i = 0; i < transform.childCount; i++)
        {
            // The swing is 10 degrees times the size factor on each side; a factor of 1.2 gives
            // ±12 degrees.
            leafs[i].localRotation = Quaternion.Euler(0,0, startRotation[i]+ Mathf.Sin(time * randSpeed[i]+ startOffset[i]) * 10 * randSize[i]);
        }
    }

    /// <summary>
    /// Unity sends these two callbacks to objects with a renderer; they switch Update on and off
    /// with visibility.
    /// </summary>
    void OnBecameVisible()
    {
        enabled = true;
    }

    void OnBecameInvisible()
    {
        enabled = false;
    }
}
