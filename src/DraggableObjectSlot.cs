/*
 * A slot in a DraggableObjectsList that holds one DraggableObject under its objectSpace.
 * AssignObject links the slot and the object both ways. PreviewObject only reparents an object for
 * show and leaves both links as they were.
 */
using UnityEngine;

public class DraggableObjectSlot : MonoBehaviour
{
    public RectTransform objectSpace;

    DraggableObjectsList myBase;
    DraggableObject assignedObject;

    public DraggableObjectsList DraggableObjectsBase { get { return myBase; } }
    public DraggableObject AssignedObject { get { return assignedObject; } }

    public void Initialize(DraggableObjectsList myBase)
    {
        this.myBase = myBase;
    }

    public void Destroy()
    {
        // This calls the static Object.Destroy on the slot's whole GameObject.
        Destroy(gameObject);
    }

    public void DestroyAssignedObject()
    {
        if(assignedObject)
        {
            Destroy(assignedObject.gameObject);
        }
    }

    public void AssignObject(DraggableObject newAssignedObject)
    {
        assignedObject = newAssignedObject;
        // worldPositionStays is false, so the object keeps its local layout values inside
        // objectSpace.
        assignedObject.RectTransform.SetParent(objectSpace, false);
        assignedObject.AssignedSlot = this;
    }

    public void PreviewObject(DraggableObject previewObject)
    {
        previewObject.RectTransform.SetParent(objectSpace, false);
    }
}
