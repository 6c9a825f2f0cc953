/*
 * A UI item that follows the mouse once StartDragging is called. Each frame it finds the slot
 * under the cursor through DragAcceptZone raycasts and previews a swap there. It also scrolls the
 * owning list's ScrollRect while the cursor is near its top or bottom edge. On release it swaps
 * slots with the hovered slot, or returns to its own slot. Init must run before dragging, because
 * it supplies the ScrollRect and the canvas. The slot's AssignObject supplies assignedSlot, and
 * the preview and swap calls all go through that slot's list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DraggableObject : MonoBehaviour
{
    RectTransform rectTransform;
    DraggableObjectSlot assignedSlot;

    RectTransform canvas;
    RectTransform scrollRectTrans;
    ScrollRect scrollRect;
    float actualAutoScrollSpeed;
    public float autoScrollTriggerHeight = 20f;
    public float autoScrollSpeed = 10f;
    public float autoScrollAcceleration;

    public RectTransform dragTriggerZone;

    bool draggingStarted;
    DraggableObjectSlot slotCurrentlyUnderMe;
    /// <summary>
    /// These are screen-y limits set by StartDragging. While the cursor is above mouseYMax or below
    /// mouseYMin, UpdateAutoScrolling scrolls the list.
    /// </summary>
    float mouseYMin, mouseYMax;

    Vector3 startPosition;
    Vector3 offset;

    public RectTransform RectTransform { get { return rectTransform; } }
    public DraggableObjectSlot AssignedSlot { get { return assignedSlot; } set { assignedSlot = value; } }

    void Awake()
    {
        if (!dragTriggerZone)
        {
            Debug.LogError("No Drag Trigger Zone assigned.");
        }
        rectTransform = GetComponent<RectTransform>();
        actualAutoScrollSpeed = autoScrollSpeed;
    }

    public void Init(DraggableObjectsList list)
    {
        scrollRect = list.scrollRect;
        scrollRectTrans = scrollRect.GetComponent<RectTransform>();
        canvas = list.Canvas;
    }

    public void StartDragging()
    {
        draggingStarted = true;
        startPosition = transform.position;
        // The offset keeps the grab point under the cursor. For example, if the item is at
        // (200,300) and the mouse is at (210,290), the item stays 10 px left of and 10 px above
        // the mouse.
        offset = startPosition - Input.mousePosition;
        // The item is moved under the canvas so it is not clipped or laid out by the list while it
        // moves.
        rectTransform.SetParent(canvas, false);

        Vector3[] corners = new Vector3[4];
        scrollRectTrans.GetWorldCorners(corners);
        // The corners are bottom-left and top-left. For a rect from y=100 to y=500 with a trigger
        // height of 20, the list scrolls up at y≥480 and down at y≤120.
        mouseYMin = corners[0].y + autoScrollTriggerHeight;
        mouseYMax = corners[1].y - autoScrollTriggerHeight;
    }

    void UpdateDragging()
    {
        transform.position = Input.mousePosition + offset;
        DraggableObjectSlot newSlot = SlotUnderCursor();
        if (newSlot != slotCurrentlyUnderMe)
        {
            OnNewSlotUnderMe(newSlot);
        }
    }

    void UpdateAutoScrolling()
    {
        float mouseY = Input.mousePosition.y;
        if (mouseY >= mouseYMax)
        {
            scrollRect.verticalNormalizedPosition += actualAutoScrollSpeed * Time.deltaTime;
            // The speed grows each frame the cursor stays in the band and only drops back to
            // autoScrollSpeed once the cursor returns to the middle.
            actualAutoScrollSpeed += autoScrollAcceleration * Time.deltaTime;
            if (scrollRect.verticalNormalizedPosition > 1f)
            {
                scrollRect.verticalNormalizedPosition = 1f;
            }
            return;
        }
        if (mouseY <= mouseYMin)
        {
            scrollRect.verticalNormalizedPosition -= actualAutoScrollSpeed * Time.deltaTime;
            actualAutoScrollSpeed += autoScrollAcceleration * Time.deltaTime;
            if (scrollRect.verticalNormalizedPosition < 0f)
            {
                scrollRect.verticalNormalizedPosition = 0f;
            }
            return;
        }
        actualAutoScrollSpeed = autoScrollSpeed;
    }

    void Update()
    {
        if (draggingStarted)
        {
            UpdateDragging();
            UpdateAutoScrolling();
            // The release is checked after the position and scroll updates, so the drop uses the
            // slot found in this same frame.
            if (Input.GetMouseButtonUp(0))
            {
                OnEndDrag();
            }
        }
    }

    void OnNewSlotUnderMe(DraggableObjectSlot newSlot)
    {
        // A null newSlot (no zone under the cursor) changes nothing, so the last preview stays and
        // a release still swaps with that slot.
        if (newSlot)
        {
            if (slotCurrentlyUnderMe != assignedSlot)
            {
                UndoPreview(slotCurrentlyUnderMe);
            }
            if (newSlot != null && newSlot != assignedSlot)
            {
                DoPreview(newSlot);
            }
            slotCurrentlyUnderMe = newSlot;
        }
    }

    void DoPreview(DraggableObjectSlot otherSlot)
    {
        DraggableObject otherObject = otherSlot.AssignedObject;
        // The preview moves the other slot's object into this item's own slot, which shows the
        // result of the swap before the drop.
        assignedSlot.PreviewObject(otherObject);
        assignedSlot.DraggableObjectsBase.OnPreviewStart(this, otherObject);
    }

    void UndoPreview(DraggableObjectSlot otherSlot)
    {
        if (otherSlot)
        {
            DraggableObject otherObj = otherSlot.AssignedObject;
            // The other slot's object is moved back into its own slot, which reverses DoPreview.
            otherSlot.PreviewObject(otherObj);
            assignedSlot.DraggableObjectsBase.OnPreviewEnd(this, otherObj);
        }
    }

    void OnEndDrag()
    {
        if (draggingStarted)
        {
            if (slotCurrentlyUnderMe != null && slotCurrentlyUnderMe != assignedSlot)
            {
                UndoPreview(slotCurrentlyUnderMe);
                DraggableObjectSlot oldSlot = slotCurrentlyUnderMe;
                DraggableObject oldObject = oldSlot.AssignedObject;
                // mySlot is captured first because oldSlot.AssignObject(this) overwrites
                // assignedSlot with oldSlot.
                DraggableObjectSlot mySlot = assignedSlot;
                oldSlot.AssignObject(this);
                mySlot.AssignObject(oldObject);
                mySlot.DraggableObjectsBase.OnSwapHappened(this, oldObject);
            }
            else
            {
                // The item was dropped on its own slot or never hovered another one, so it is
                // parented back where it was.
                assignedSlot.AssignObject(this);
            }
            draggingStarted = false;
        }
    }

    DraggableObjectSlot SlotUnderCursor()
    {
        PointerEventData pointerData = new PointerEventData(EventSystem.current);
        pointerData.position = Input.mousePosition;
        List<RaycastResult> hits = new List<RaycastResult>();

        EventSystem.current.RaycastAll(pointerData, hits);
        // Hits come in EventSystem order, and the first object carrying a DragAcceptZone decides
        // the slot.
        foreach (RaycastResult hit in hits)
        {
            DragAcceptZone zone = hit.gameObject.GetComponent<DragAcceptZone>();
            if (zone)
            {
                return zone.Slot;
            }
        }
        return null;
    }
}
