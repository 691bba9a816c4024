/*
 * Moves a marker from the camera's position to a hidden object, then slowly shrinks its graphics
 * on arrival. The marker deactivates itself once that object's saved state becomes FOUND.
 */
using UnityEngine;

public class HelpMarker : MonoBehaviour
{

    private HiddenObject targetObject;
    public SpriteRenderer graphics;

    public float movementDuration;
    private float movementSpeed;

    // Update is called once per frame
    void Update()
    {
        if (targetObject == null) return;
        if (targetObject.GetState() == HiddenObjectState.FOUND)
        {
            Deactivate();
            return;
        }

        if (Vector2.Distance(transform.position, targetObject.transform.position) > 0.05f)
        {
            // Speed was fixed in Activate, so the trip always takes about movementDuration seconds
            // however far the target is.
            transform.position = Vector2.MoveTowards(transform.position, targetObject.transform.position, Time.deltaTime * movementSpeed);
        }
        else
        {
            // On arrival, shrinks the graphics by 0.1 per second until the x scale reaches 0.3. It
            // writes a uniform scale on every axis.
            if (graphics.transform.localScale.x > .3f)
                graphics.transform.localScale = (Vector3.one) * (graphics.transform.localScale.x - Time.deltaTime * .1f);
        }
    }

    public void Activate(HiddenObject targetObject)
    {
        this.targetObject = targetObject;
        transform.position = (Vector2)Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.transform.position;
        // Example: a target 5 units away with movementDuration 2 gives 2.5 units per second.
        movementSpeed = Vector2.Distance(transform.position, targetObject.transform.position) / movementDuration;
        gameObject.SetActive(true);
    }

    public void Deactivate()
    {
        targetObject = null;
        gameObject.SetActive(false);
    }
}
