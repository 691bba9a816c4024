/*
 * Shows one quest's floating label: a bubble, an icon and found/total text. It starts invisible
 * and not clickable. Show fades its parts in. Complete reveals an OK button, and a click then
 * hides the label and tells QuestController the player confirmed completion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class QuestLabel : MonoBehaviour, IPointerClickHandler
{
    public HiddenObjectType type;
    bool complete;
    public SpriteRenderer bubbleRenderer;
    public SpriteRenderer iconRenderer;
    public SpriteRenderer okButtonRenderer;
    public TextMesh textMesh;
    new Collider2D collider;

    void Awake()
    {
        iconRenderer.sprite = type.questLabelIcon;
        collider = GetComponent<Collider2D>();
        // Stays off until Show, so a hidden label can't be clicked.
        collider.enabled = false;
        Color c = bubbleRenderer.color;
        c.a = 0;
        bubbleRenderer.color = c;
        c = iconRenderer.color;
        c.a = 0;
        iconRenderer.color = c;
        c = textMesh.color;
        c.a = 0;
        textMesh.color = c;
        okButtonRenderer.gameObject.SetActive(false);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks before Complete are ignored.
        if(complete)
        {
            Hide();
            QuestController.Instance.QuestCompletedAndConfirmed(type);
            GetComponent<Collider2D>().enabled = false;
        }
    }

    public void UpdateLabel(string text)
    {
        textMesh.text = text;
    }

    public void Show(bool forceInstantly = false)
    {
        collider.enabled = true;
        if(forceInstantly)
        {
            Color c = bubbleRenderer.color;
            c.a = 1;
            bubbleRenderer.color = c;
            c = iconRenderer.color;
            c.a = 1;
            iconRenderer.color = c;
            c = textMesh.color;
            c.a = 1;
            textMesh.color = c;
        }
        else
        {
            // The fade coroutine switches the collider on too, so the label is clickable while
            // fading in.
            StartCoroutine(ShowCoroutine());
        }
    }

    public void Complete()
    {
        // Arms the click handler and reveals the OK button.
        complete = true;
        okButtonRenderer.gameObject.SetActive(true);
    }

    void Hide()
    {
        StartCoroutine(HideCoroutine());
    }

    /// <summary>
    /// Fades in the bubble, then the icon, then the text, 0.5 s each, for 1.5 s in all. Each clamp
    /// lands elapsed exactly on duration so the equality break ends each loop.
    /// </summary>
    IEnumerator ShowCoroutine()
    {
        collider.enabled = true;
        float duration = 0.5f;
        float elapsed = 0;
        while (true)
        {
            elapsed = Mathf.Clamp(elapsed + Time.deltaTime, 0, duration);
            Color c = bubbleRenderer.color;
            c.a = Mathf.Lerp(0, 1, elapsed / duration);
            bubbleRenderer.color = c;

            if (elapsed == duration) break;
            yield return new WaitForEndOfFrame();
        }
        elapsed = 0;
        while (true)
        {
            elapsed = Mathf.Clamp(elapsed + Time.deltaTime, 0, duration);
            Color c = iconRenderer.color;
            c.a = Mathf.Lerp(0, 1, elapsed / duration);
            iconRenderer.color = c;

            if (elapsed == duration) break;
            yield return new WaitForEndOfFrame();
        }
        elapsed = 0;
        while (true)
        {
            elapsed = Mathf.Clamp(elapsed + Time.deltaTime, 0, duration);
            Color c = textMesh.color;
            c.a = Mathf.Lerp(0, 1, elapsed / duration);
            textMesh.color = c;

            if (elapsed == duration) break;
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Turns the collider off first so no second confirm can occur, then fades all four parts,
    /// including the OK button, from 1 to 0 together over 0.3 s.
    /// </summary>
    IEnumerator HideCoroutine()
    {
        collider.enabled = false;
        float duration = 0.3f;
        float elapsed = 0;
        while (true)
        {
            elapsed = Mathf.Clamp(elapsed + Time.deltaTime, 0, duration);
            Color c = bubbleRenderer.color;
            c.a = Mathf.Lerp(1, 0, elapsed / duration);
            bubbleRenderer.color = c;
            c = iconRenderer.color;
            c.a = Mathf.Lerp(1, 0, elapsed / duration);
            iconRenderer.color = c;
            c = textMesh.color;
            c.a = Mathf.Lerp(1, 0, elapsed / duration);
            textMesh.color = c;
            c = okButtonRenderer.color;
            c.a = Mathf.Lerp(1, 0, elapsed / duration);
            okButtonRenderer.color = c;

            if (elapsed == duration) break;
            yield return new WaitForEndOfFrame();
        }
    }
}
