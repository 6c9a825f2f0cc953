/*
 * Loads a scene by the name set in m_sceneName; that scene must be in the build settings to load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public string m_sceneName;

    public void LoadScene()
    {
        SceneManager.LoadScene(m_sceneName);
    }
}
