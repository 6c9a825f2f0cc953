/*
 * One entry of a SortableList that knows its current index and its list. It sits under a slot's
 * RectTransform, or under the canvas while dragged, and hands drag start to the list.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SortableListElement : MonoBehaviour
{
    RectTransform _rectTrans;
    int _index;
    SortableList _list;

    public RectTransform RectTrans { get { return _rectTrans; } }
    public int Index { set { _index = value; } get { return _index; } }

    void Awake()
    {
        _rectTrans = GetComponent<RectTransform>();
    }

    public void Init(SortableList list, int index)
    {
        _list = list;
        _index = index;
    }

    public void ParentToSlot(SortableListSlot slot, bool setSize = false)
    {
        _rectTrans.SetParent(slot.RectTrans, false);
        // Zeroing localPosition snaps the element onto the slot after the SetParent call.
        _rectTrans.localPosition = Vector3.zero;
        if (setSize)
        {
            // The size is only set when the element is first added, making it as wide and as tall
            // as the slot.
            _rectTrans.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, slot.Width);
            _rectTrans.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, slot.Height);
        }
    }

    public void UnparentFromSlot()
    {
        // worldPositionStays is true, so the element does not jump on screen when it leaves the
        // slot.
        _rectTrans.SetParent(_list.Canvas, true);
    }

    public void StartDragging()
    {
        _list.StartDragging(this);
    }
}
