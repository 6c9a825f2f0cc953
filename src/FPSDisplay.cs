/*
 * Shows a frame rate by counting Update calls and, once per second after a one-second delay,
 * turning the count into the label text and resetting it.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
    private int frames;
    private string msg = "";

    private void Start()
    {
        InvokeRepeating("EverySecond", 1f, 1f);
    }

    private void Update()
    {
        frames++;
    }

    private void EverySecond()
    {
        // For example, 60 Updates since the last tick give "FPS: 60"; before the first tick the
        // label is empty.
        msg = "FPS: " + frames.ToString();
        frames = 0;
    }

    private void OnGUI()
    {
        GUILayout.Label(msg);
    }
}
