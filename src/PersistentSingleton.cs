/*
 * Keeps one object per GameObject name across scene loads. A copy marks itself in Start and is
 * kept through loads, and a later copy whose Awake finds a marked object with the same name
 * destroys itself.
 */
using UnityEngine;

public class PersistentSingleton : MonoBehaviour
{
	private bool isFirst;
	public bool IsFirst { get { return isFirst; } }

	private void Awake()
	{
		foreach (PersistentSingleton otherPersistentSingleton in FindObjectsOfType<PersistentSingleton>())
		{
			if (otherPersistentSingleton.gameObject.name == gameObject.name)
			{
				if (otherPersistentSingleton.isFirst)
				{
					Destroy(gameObject);
				}
			}
		}
	}

	private void Start()
	{
		isFirst = true;
		DontDestroyOnLoad(gameObject);
	}
}
