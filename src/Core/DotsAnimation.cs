/*
 * Gives each child transform its own random speed, size, start offset and grow duration, then
 * pulses the child scales with a sine wave once activated. Init fills parallel arrays in child
 * order and, unless already activated, shrinks every child to zero. Activate tweens each child to
 * its size with scaleTo. Update animates only after activated is true, which ActivationCompleted
 * sets.
 */
using UnityEngine;

public class DotsAnimation : MonoBehaviour
{
    Transform[] dots;

    float[] randSpeed;

    float[] randSize;

    float[] startOffset;

    float[] startDuration;

    public float minSpeed = 0.8f;

    public float maxSpeed = 1.2f;

    public float minSize = 0.8f;

    public float maxSize = 1.2f;

    public float maxStartOffset = 1.5f;

    public float minDuration = 0.5f;

    public float maxDuration = 1.2f;

    public bool activated;
    public bool initialized;

    private void Awake()
    {
        // Activate may run before Awake and call Init itself; the initialized flag stops the
        // arrays from being filled twice.
        if (!initialized)
            Init();
    }

    private void Init()
    {
        initialized = true;

        dots = new Transform[transform.childCount];

        randSpeed = new float[transform.childCount];

        randSize = new float[transform.childCount];

        startOffset = new float[transform.childCount];

        startDuration = new float[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            dots[i] = transform.GetChild(i);

            randSpeed[i] = Random.Range(minSpeed, maxSpeed);

            randSize[i] = Random.Range(minSize, maxSize);

            startOffset[i] = Random.value * maxStartOffset;

            startDuration[i] = Random.Range(minDuration, maxDuration);

            // Children stay invisible until Activate grows them.
            if (!activated)
                dots[i].localScale = Vector3.zero;
        }
    }

    public void Activate()
    {
        if (!initialized)
            Init();

        for (int i = 0; i < transform.childCount; i++)
        {
            dots[i].scaleTo(startDuration[i], randSize[i]);
        }
    }

    void ActivationCompleted()
    {
        activated = true;
    }

    void Update()
    {
        if (!activated)
            return;

        for (int i = 0; i < transform.childCount; i++)
        {

            // Example: with randSize 1.0, the scale swings between 0.9 and 1.1, which is ±10% of
            // the size. randSpeed sets the sine's angular frequency in radians per second.
            dots[i].localScale = Vector3.one * (randSize[i] + (Mathf.Sin(Time.time * randSpeed[i]) * 0.1f) * randSize[i]);
        }
    }
}
