/*
 * A vertical list whose elements sit in fixed, index-numbered slots and can be reordered by
 * dragging. While an element is dragged, Update moves it with the cursor and raycasts for the slot
 * beneath it. That slot makes the other elements shift to preview the insertion. Releasing the
 * mouse commits the move as a chain of pairwise swaps, and each swap fires eventElementsSwapped.
 * The code keeps _elements[i].Index equal to i and parents each element to _slots[Index] when it
 * is not previewing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class SortableList : MonoBehaviour
{
    public GameObject _slotPrefab;
    public GameObject _elementPrefab;

    RectTransform _rectTrans;
    List<SortableListSlot> _slots;
    List<SortableListElement> _elements;

    RectTransform _canvas;

    SortableListElement _draggingElement;
    SortableListSlot _currentSlot;
    Vector3 _draggingOffset;

    public RectTransform RectTrans { get { return _rectTrans; } }
    public RectTransform Canvas { get { return _canvas; } }

    public delegate void ElementsSwappedCallback(int index1, int index2);
    public ElementsSwappedCallback eventElementsSwapped;

    private void Awake()
    {
        _rectTrans = GetComponent<RectTransform>();
        _slots = new List<SortableListSlot>();
        _elements = new List<SortableListElement>();
        _canvas = GetComponentInParent<Canvas>().GetComponent<RectTransform>();
        // Clearing here removes any children placed in the list before Awake.
        Clear();
    }

    public void Clear()
    {
        Transform[] children = GetComponentsInChildren<Transform>();
        foreach (Transform child in children)
        {
            if (child != transform)
            {
                Destroy(child.gameObject);
            }
        }
        // Elements are destroyed separately because a dragged element is parented to the canvas
        // and is not a child of the list.
        foreach (SortableListElement element in _elements)
        {
            Destroy(element.gameObject);
        }
        _slots.Clear();
        _elements.Clear();
        _currentSlot = null;
        _draggingElement = null;
    }

    public GameObject AddElement()
    {
        int index = _slots.Count;
        GameObject go = Instantiate(_slotPrefab);
        SortableListSlot slot = go.GetComponent<SortableListSlot>();
        slot.Init(this, index);
        _slots.Add(slot);
        
        GameObject go2 = Instantiate(_elementPrefab);
        SortableListElement element = go2.GetComponent<SortableListElement>();
        element.Init(this, index);
        element.ParentToSlot(slot, true);
        _elements.Add(element);

        return go2;
    }

    void Update()
    {
        if (_draggingElement != null)
        {
            // The offset, set by StartDragging, keeps the grab point fixed relative to the cursor.
            _draggingElement.RectTrans.position = Input.mousePosition - _draggingOffset;

            SortableListSlot slotUnderCursor = SlotUnderCursor();
            if (slotUnderCursor != _currentSlot)
            {
                _currentSlot = slotUnderCursor;
                if (slotUnderCursor != null)
                {
                    OnSlotEnter();
                }
                else
                {
                    OnSlotBecameNull();
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                StopDragging();
            }
        }
    }

    SortableListSlot SlotUnderCursor()
    {
        PointerEventData pointerData = new PointerEventData(EventSystem.current);
        pointerData.position = Input.mousePosition;
        List<RaycastResult> hits = new List<RaycastResult>();

        EventSystem.current.RaycastAll(pointerData, hits);
        foreach (RaycastResult hit in hits)
        {
            SortableListSlot slot = hit.gameObject.GetComponent<SortableListSlot>();
            if (slot != null)
            {
                return slot;
            }

        }
        return null;
    }

    void OnSlotEnter()
    {
        UpdateParentingOrder();
    }

    void UpdateParentingOrder()
    {
        // Example: dragging element 1 over slot 4 gives direction 1, and elements 2, 3 and 4 move
        // to slots 1, 2 and 3, leaving slot 4 open. Dragging 4 over 1 instead moves 1, 2 and 3
        // down into slots 2, 3 and 4.
        int direction = _currentSlot.Index > _draggingElement.Index ? 1 : -1;
        int minIndex = Mathf.Min(_currentSlot.Index, _draggingElement.Index);
        int maxIndex = Mathf.Max(_currentSlot.Index, _draggingElement.Index);

        foreach (SortableListElement element in _elements)
        {
            if (element.Index >= minIndex && element.Index <= maxIndex)
            {
                // The dragged element stays under the canvas and is never reparented here.
                if (element != _draggingElement)
                {
                    element.ParentToSlot(_slots[element.Index - direction]);
                }
            }
            else
            {
                // Elements outside the range go back to their own slots, which undoes shifts from
                // an earlier, wider hover.
                element.ParentToSlot(_slots[element.Index]);
            }
        }
    }

    void OnSlotBecameNull()
    {
        Debug.Log("Slot exit");
        RestoreParentingOrder();
    }

    void RestoreParentingOrder()
    {
        foreach (SortableListElement element in _elements)
        {
            element.ParentToSlot(_slots[element.Index]);
        }
    }

    public void StartDragging(SortableListElement element)
    {
        element.UnparentFromSlot();
        _draggingOffset = Input.mousePosition - element.RectTrans.position;
        _draggingElement = element;
    }

    void StopDragging()
    {
        // A drop outside any slot, or on the element's own slot, commits nothing and only removes
        // the preview shifts.
        if (_currentSlot == null || _currentSlot.Index == _draggingElement.Index)
        {
            _draggingElement = null;
            RestoreParentingOrder();
            return;
        }
        int start = _draggingElement.Index;
        int end = _currentSlot.Index;
        // Trace with [A,B,C,D,E], dragging B to slot 4: swapping 1 and 4 gives [A,E,C,D,B], then
        // swapping 1,2 and 2,3 gives [A,C,D,E,B]. Going backward, from 4 to 1, the steps are the
        // swaps 4,1 then 4,3 then 3,2. Listeners get every pair.
        SwapElements(_draggingElement.Index, _currentSlot.Index);
        int increment = end > start ? 1 : -1;
        // The loop stops one step short of end, so for adjacent slots only the first swap runs.
        for (int i = start; i != end - increment; i += increment)
        {
            SwapElements(i, i + increment);
        }
        _draggingElement = null;
    }

    void SwapElements(int a, int b)
    {
        // update indices
        int index = _elements[a].Index;
        // Both the Index values and the list positions are swapped, which keeps _elements[i].Index
        // == i.
        _elements[a].Index = _elements[b].Index;
        _elements[b].Index = index;

        // update element references
        SortableListElement el = _elements[a];
        _elements[a] = _elements[b];
        _elements[b] = el;

        // update element parentings
        _elements[a].ParentToSlot(_slots[_elements[a].Index]);
        _elements[b].ParentToSlot(_slots[_elements[b].Index]);

        if (eventElementsSwapped != null)
        {
            eventElementsSwapped(a, b);
        }
    }
}
