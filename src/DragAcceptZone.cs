/*
 * Marks a UI area as a drop target for a DraggableObjectSlot. On Awake it hides the optional image
 * and, when no slot is set, takes the nearest slot among its parents.
 */
using UnityEngine;
using UnityEngine.UI;

public class DragAcceptZone : MonoBehaviour
{
    public DraggableObjectSlot myDraggableObjectSlot;
    public Image setImageTransparent;

    public DraggableObjectSlot Slot { get { return myDraggableObjectSlot; } }


    private void Awake()
    {
        if (setImageTransparent)
        {
            // Color.clear only hides the image; the Image stays enabled, so UI raycasts still hit
            // it.
            setImageTransparent.color = Color.clear;
        }
        if (!myDraggableObjectSlot)
        {
            myDraggableObjectSlot = GetComponentInParent<DraggableObjectSlot>();
        }
    }

}
