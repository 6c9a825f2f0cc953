using UnityEngine;

/// <summary>
/// Gives each component type T a static accessor. It returns the cached instance if there is one,
/// otherwise the first T found in the scene, and if none exists it creates a new GameObject named
/// after T with a fresh T. Finding more than one T is logged as an error.
/// </summary>
public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T m_instance;
    public static T instance
    {
        get
        {
            if (m_instance == null)
            {
                T[] instances = FindObjectsOfType<T>();
                if (instances.Length > 1)
                {
                    Debug.LogError("There is more than one instance of Singleton '"
                     + typeof(T).ToString() + "' in the scene.");
                }

                if (instances.Length == 0)
                {
                    // Only this branch stores the instance; a found instance is returned without
                    // caching, so later reads search the scene again.
                    m_instance = new GameObject(typeof(T).ToString()).AddComponent<T>();
                    return m_instance;
                }
                else
                {
                    return instances[0];
                }
            }
            else
            {
                return m_instance;
            }
        }
    }
}
