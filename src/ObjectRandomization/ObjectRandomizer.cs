using System.Collections.Generic;
using ObjectRandomization;
using UnityEngine;

/// <summary>
/// Picks one of its objects at random, each as likely as its weighting.
/// </summary>
public class ObjectRandomizer : MonoBehaviour
{
	public List<ObjectInfo> objects;

	public Object RandomObject()
	{
		// The ranges are laid end to end from 0, each as long as its weighting.
		float total = 0;
		foreach (ObjectInfo info in objects)
		{
			info.RangeStart = total;
			total += info.weighting;
			info.RangeEnd = total;
		}

		float number = Random.Range(0f, total);
		foreach (ObjectInfo info in objects)
		{
			if (info.RangeContains(number))
				return info.obj;
		}
		return null;
	}
}
