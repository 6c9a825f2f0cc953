/*
 * Keeps a pool of prefab instances under this transform. SetItemCount grows the pool as needed,
 * activates the first count items, deactivates the rest and returns the active ones in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIItemList : MonoBehaviour
{
    public GameObject m_itemPrefab;

    public List<GameObject> m_items;

    void Awake()
    {

    }

    public GameObject[] SetItemCount(int count)
    {
        List<GameObject> resultList = new List<GameObject>();

        for (int i = 0; i < count; i++)
        {
            // i rises by one each time, so the pool grows one instance at a time exactly when it
            // runs short. For example, with 2 pooled items and count 4, two items are created and
            // none are deactivated.
            if (i == m_items.Count)
            {
                GameObject item = Instantiate(m_itemPrefab);
                item.transform.SetParent(transform, false);

                m_items.Add(item);
            }

            m_items[i].SetActive(true);
            resultList.Add(m_items[i]);
        }

        // extra ones to disable
        if (m_items.Count > count)
        {
            // With 5 pooled items and count 3, items 3 and 4 are deactivated. With count 0, every
            // item is deactivated and an empty array is returned.
            for (int i = count; i < m_items.Count; i++)
            {
                m_items[i].SetActive(false);
            }
        }

        return resultList.ToArray();
    }
}
