/*
 * Turns a ScrollRect on only when its content is taller than the ScrollRect's own rect, comparing
 * world-space heights. The check runs in a coroutine at the end of the frame. Because of
 * ExecuteInEditMode, Start can trigger it in the editor as well.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ScrollRectDisabler : MonoBehaviour
{
    public ScrollRect scrollRect;

    public bool updateAfterStart = true;


    void Start()
    {
        if (updateAfterStart)
        {
            UpdateScrollingAllowed();
        }
    }

    IEnumerator UpdateNextFrame()
    {
        // The measurement waits until the end of the current frame rather than running inside the
        // caller's frame step.
        yield return new WaitForEndOfFrame();
        UpdateScrollingAllowedImmediate();
    }

    public void UpdateScrollingAllowed()
    {
        StartCoroutine(UpdateNextFrame());
    }

    void UpdateScrollingAllowedImmediate()
    {
        if (scrollRect == null)
        {
            Debug.LogError("Scroll Rect is not assigned.");
            return;
        }
        RectTransform scrollRectTrans = scrollRect.GetComponent<RectTransform>();
        float availableHeight = GetWorldSpaceHeight(scrollRectTrans);
        float contentHeight = GetWorldSpaceHeight(scrollRect.content);
        // For example, content 600 tall in a 400 tall view enables scrolling, while content 300
        // tall disables it.
        if (contentHeight > availableHeight)
        {
            EnableScrolling();
        }
        else
        {
            DisableScrolling();
        }
    }

    void DisableScrolling()
    {
        // The view is snapped to normalized position 0, the bottom, before the component is turned
        // off.
        scrollRect.verticalNormalizedPosition = 0;
        scrollRect.enabled = false;
    }

    void EnableScrolling()
    {
        scrollRect.enabled = true;
    }

    float GetWorldSpaceHeight(RectTransform rectTrans)
    {
        Vector3[] corners = new Vector3[4];
        rectTrans.GetWorldCorners(corners);
        return Mathf.Abs(corners[1].y - corners[0].y);
    }
}
