/*
 * A fixed position in a SortableList. Init parents it to the list and records its index and size,
 * which elements use when sizing themselves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SortableListSlot : MonoBehaviour
{
    RectTransform _rectTrans;
    int _index;

    float _width;
    float _height;

    public RectTransform RectTrans { get { return _rectTrans; } }
    public int Index { set { _index = value; } get { return _index; } }
    public float Width { get { return _width; } }
    public float Height { get { return _height; } }

    private void Awake()
    {
        _rectTrans = GetComponent<RectTransform>();
    }

    public void Init(SortableList parent, int index)
    {
        _rectTrans.SetParent(parent.RectTrans, false);
        _width = parent.RectTrans.rect.width;
        // The slot prefab must carry a LayoutElement. Its minHeight becomes the height that
        // elements take when added.
        _height = GetComponent<LayoutElement>().minHeight;
        _index = index;
    }
}
