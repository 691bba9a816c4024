/*
 * Makes a scene object clickable as a find. A click asks QuestController to count it, and the
 * controller refuses while the quest is not activated. An accepted find runs a two-second
 * grow-and-fade animation and then disables the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using System.Collections.Generic;

[RequireComponent(typeof(Collider2D))]
[SelectionBase]
public class HiddenObject : UIBehaviour, IPointerClickHandler
{

    public HiddenObjectType type;
    public int index;

    public void OnPointerClick(PointerEventData eventData)
    {
        Found();
    }

    public void Found()
    {
        // A false result leaves the collider on, so the same object can still be found after its
        // quest activates.
        if (!QuestController.Instance.ObjectFound(this)) return;
        // Turning the collider off stops repeat clicks from counting the object twice.
        GetComponent<Collider2D>().enabled = false;
        StartCoroutine(FoundCoroutine());
    }

    IEnumerator FoundCoroutine()
    {
        float duration = 2;
        float elapsed = 0;


        SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
        for (int i = 0; i < sprites.Length; i++)
        {
            // The "UI" sorting layer draws the growing sprites over the rest of the scene.
            sprites[i].sortingLayerName = "UI";
        }

        while (true)
        {
            // The clamp makes elapsed land exactly on duration, which the equality break below
            // relies on.
            elapsed = Mathf.Clamp(elapsed + Time.deltaTime, 0, duration);
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 3, UIController.instance.foundAnimationCurve.Evaluate(elapsed / duration));
            if (elapsed > 1)
            {
                for (int i = 0; i < sprites.Length; i++)
                {
                    Color c = sprites[i].color;
                    // The fade starts after the first second. At elapsed 1.5, alpha = 1 - 0.5 / 1
                    // = 0.5, and it reaches 0 at 2.
                    c.a = 1 - (elapsed - 1) / (duration - 1);
                    sprites[i].color = c;
                }
            }
            if (elapsed == duration) break;
            yield return new WaitForEndOfFrame();
        }

        gameObject.SetActive(false);
    }

    public HiddenObjectState GetState()
    {
        return SaveManager.data.GetHiddenObjectFoundState(type, index);
    }
}
