/*
 * Static helpers that log arrays and lists element by element, find the nearest transform to a
 * point, build a Rect from a RectTransform's world corners, and snap a transform down onto the
 * surface below it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


public class ObdetixTools
{    
    public static void LogArray<T>(T[] array)
    {
        foreach (T item in array)
            Debug.Log(item);

        // An empty array logs this line instead, showing the array's type text in place of
        // contents.
        if(array.Length == 0)
            Debug.Log("Array " + array + " has 0 elements");
    }

    public static void LogList<T>(List<T> list)
    {
        LogArray<T>(list.ToArray());
    }

	public static Transform FindClosestTransform(List<Transform> transforms, Vector3 position)
	{
		Transform closestTransform = null;
		float closestDistance = Mathf.Infinity;
		foreach(Transform transform in transforms)
		{
			Vector3 difference = position - transform.position;
			// Squared distances keep the same order as true distances without a square root. For
			// example, from the origin, (3,0,0) gives 9 and (0,2,0) gives 4, so the second wins.
			// An empty list returns null, and ties keep the first transform.
			float currentSqDist = difference.sqrMagnitude;

			if(currentSqDist < closestDistance)
			{
				closestDistance = currentSqDist;
				closestTransform = transform;
			}
		}
		return closestTransform;
	}

    public static Rect RectTransformToScreenSpace(RectTransform rectTransform)
    {
        Vector3[] corners = new Vector3[4];
        rectTransform.GetWorldCorners(corners);

        // GetWorldCorners fills in bottom-left, top-left, top-right, bottom-right order. So
        // corners (0,0), (0,50), (100,50), (100,0) give Rect(0, 0, 100, 50).
        Vector3 bottomEdge = corners[0];
        Vector3 topEdge = corners[1];
        float width = corners[2].x - topEdge.x;
        float height = topEdge.y - bottomEdge.y;

        return new Rect(topEdge.x, bottomEdge.y, width, height);
    }

    public static bool GroundTransform(Transform transform, int raycastLayerMask, float castHeight = 1f, float castDistance = 100f)
    {
        // The ray starts castHeight above the transform, so a transform slightly below the ground
        // still finds it. If nothing is hit within castDistance, the position is left unchanged
        // and false is returned.
        if (Physics.Raycast(transform.position + Vector3.up * castHeight, Vector3.down, out RaycastHit hit, castDistance, raycastLayerMask))
        {
            transform.position = hit.point;
            return true;
        }
        else
        {
            return false;
        }
    }

    public static bool GroundTransform(Transform transform, float castHeight = 1f, float castDistance = 100f)
    {
        if (Physics.Raycast(transform.position + Vector3.up * castHeight, Vector3.down, out RaycastHit hit, castDistance))
        {
            transform.position = hit.point;
            return true;
        }
        else
        {
            return false;
        }
    }
}
