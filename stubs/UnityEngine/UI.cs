// A stand-in for the game engine (see README.md): the UI pieces that the scripts use.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<UnityAction> m_calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in m_calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class LayoutElement : Behaviour
    {
        public float minHeight;
    }

    // Stacks its active children from its top and fits its height to them.
    public class VerticalLayoutGroup : Behaviour
    {
        internal void Arrange()
        {
            RectTransform self = (RectTransform)transform;
            self.sizeDelta.y = 0;
            foreach (Transform child in self.m_children)
                if (child.gameObject.activeSelf)
                    self.sizeDelta.y += ((RectTransform)child).sizeDelta.y;
            float top = self.sizeDelta.y / 2;
            foreach (Transform child in self.m_children)
                if (child.gameObject.activeSelf)
                {
                    float height = ((RectTransform)child).sizeDelta.y;
                    child.localPosition = new Vector3(0, top - height / 2, child.localPosition.z);
                    top -= height;
                }
        }
    }

    // Its content is a child; 1 shows the content's top, 0 its bottom.
    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public float verticalNormalizedPosition = 1;

        internal void Arrange()
        {
            float view = ((RectTransform)transform).sizeDelta.y, height = content.sizeDelta.y;
            float y = view / 2 - height / 2 + (1 - verticalNormalizedPosition) * Mathf.Max(0, height - view);
            content.localPosition = new Vector3(content.localPosition.x, y, content.localPosition.z);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        /// <summary>
        /// Returns the first EventSystem that FindObjectsOfType finds, or null. Unity returns the
        /// one last made current, which need not be the first found.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                EventSystem[] all = Object.FindObjectsOfType<EventSystem>();
                return all.Length > 0 ? all[0] : null;
            }
        }

        // Every active UI object whose rectangle holds the pointer, top-most first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject hit in Host.UIHits(eventData.position))
                raycastResults.Add(new RaycastResult { gameObject = hit });
        }
    }

    public class PointerEventData
    {
        public Vector2 position;

        /// <summary>
        /// The eventSystem argument is ignored here, while Unity's constructor stores it in the
        /// event data.
        /// </summary>
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
        public UnityEngine.Color color = UnityEngine.Color.white;
    }
}
