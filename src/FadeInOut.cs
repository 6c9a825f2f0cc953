/*
 * Fades an Image by writing a Timer's remaining time straight into the image's alpha each frame
 * while the timer runs, then sets alpha to 0 when the timer reports that time is up. RunEffect
 * starts the timer, and Start must already have hooked OnTimeUp to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeInOut : MonoBehaviour
{
    public Image m_image;
    public Timer m_timer;

    private void Start()
    {
        m_timer.eventTimeUp = OnTimeUp;
    }

    public void RunEffect()
    {
        m_timer.StartTimer();
    }

    private void OnTimeUp()
    {
        m_image.color = SetAlpha(m_image.color, 0);
    }

    private Color SetAlpha(Color c, float a)
    {
        return new Color(c.r, c.g, c.b, a);
    }

    private void Update()
    {
        if (m_timer.TimeIsRunning)
        {
            float alpha = m_timer.TimeLeft;
            m_image.color = SetAlpha(m_image.color, alpha);
        }
    }
}
