/*
 * Builds and owns a list of draggable objects, each in its own slot under this transform. It turns
 * object-level preview and swap notices into index-based delegate calls. draggableObjects starts
 * in slot order, and OnSwapHappened swaps its entries so the list keeps matching what is on
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DraggableObjectsList : MonoBehaviour
{
    public GameObject draggableObjectPrefab;
    public GameObject draggableSlotPrefab;
    public ScrollRect scrollRect;

    RectTransform myRectTrans;
    RectTransform canvas;

    List<DraggableObjectSlot> objectSlots;
    List<DraggableObject> draggableObjects;

    public RectTransform Canvas { get { return canvas; } }
    public List<DraggableObjectSlot> DraggableObjectSlots { get { return objectSlots; } }
    public List<DraggableObject> DraggableObjects { get { return draggableObjects; } }

    public delegate void CallBackOnObjectsSwap(int objectIndex1, int objectIndex2);
    public CallBackOnObjectsSwap eventSwap;
    public CallBackOnObjectsSwap eventPreviewStart;
    public CallBackOnObjectsSwap eventPreviewEnd;

    void Awake()
    {
        myRectTrans = GetComponent<RectTransform>();
        objectSlots = new List<DraggableObjectSlot>();
        draggableObjects = new List<DraggableObject>();
        // A Canvas must exist among the parents; DraggableObject uses it as the parent while
        // dragging.
        canvas = GetComponentInParent<Canvas>().GetComponent<RectTransform>();

        // Every existing child is destroyed on Awake, so only objects added through
        // AddDraggableObject stay.
        Transform[] children = GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            if (child != transform)
            {
                Destroy(child.gameObject);
            }
        }
    }

    public GameObject AddDraggableObject()
    {
        GameObject go = Instantiate(draggableObjectPrefab);
        DraggableObject draggableObject = go.GetComponent<DraggableObject>();
        draggableObject.Init(this);
        draggableObjects.Add(draggableObject);

        // Each object gets a new slot, so slot i and object i match when they are created.
        DraggableObjectSlot slot = AddSlot();
        slot.AssignObject(draggableObject);

        return go;
    }

    DraggableObjectSlot AddSlot()
    {
        GameObject go = Instantiate(draggableSlotPrefab);
        DraggableObjectSlot element = go.GetComponent<DraggableObjectSlot>();
        if (element == null)
        {
            Debug.LogError("Draggable Object Slot prefab has to have DraggableObjectSlot script");
        }
        element.Initialize(this);
        objectSlots.Add(element);
        go.GetComponent<RectTransform>().SetParent(myRectTrans, false);
        return element;
    }

    public void OnSwapHappened(DraggableObject object1, DraggableObject object2)
    {
        // The indices are read before the entries are swapped, so eventSwap receives the positions
        // the two objects had before the swap.
        int index1 = draggableObjects.IndexOf(object1);
        int index2 = draggableObjects.IndexOf(object2);

        if (eventSwap != null)
        {
            eventSwap(index1, index2);
        }

        // For example, with [A,B,C] and A dropped on C, eventSwap(0,2) fires and the list becomes
        // [C,B,A].
        draggableObjects[index1] = object2;
        draggableObjects[index2] = object1;
    }

    public void OnPreviewStart(DraggableObject object1, DraggableObject object2)
    {
        if (eventPreviewStart != null)
        {
            // The indices are only looked up when someone listens.
            int index1 = draggableObjects.IndexOf(object1);
            int index2 = draggableObjects.IndexOf(object2);
            eventPreviewStart(index1, index2);
        }
    }

    public void OnPreviewEnd(DraggableObject object1, DraggableObject object2)
    {
        if (eventPreviewEnd != null)
        {
            int index1 = draggableObjects.IndexOf(object1);
            int index2 = draggableObjects.IndexOf(object2);
            eventPreviewEnd(index1, index2);
        }
    }
}
