using UnityEngine;

/// <summary>
/// Counts TimeLeft down from IntervalTime and calls eventTimeUp once when it reaches zero.
/// </summary>
public class Timer : MonoBehaviour
{
    public float m_intervalTime = 1f;

    float m_timeLeft;
    bool m_timeIsRunning;

    public delegate void TimeUpCallback();
    public TimeUpCallback eventTimeUp;

    public float IntervalTime { get { return m_intervalTime; } }
    public float TimeLeft { get { return m_timeLeft; } }
    public bool TimeIsRunning { get { return m_timeIsRunning; } }

    /// <summary>
    /// A one-shot timer on a new GameObject. It calls back once and then removes its object.
    /// </summary>
    public static Timer CreateTimer(float time, TimeUpCallback callback)
    {
        Timer timer = new GameObject("Timer").AddComponent<Timer>();
        timer.m_intervalTime = time;
        timer.eventTimeUp = callback;
        timer.eventTimeUp += () => Destroy(timer.gameObject);
        timer.StartTimer();
        return timer;
    }

    /// <summary>
    /// Starts again from the full interval.
    /// </summary>
    public void StartTimer()
    {
        m_timeLeft = m_intervalTime;
        m_timeIsRunning = true;
    }

    /// <summary>
    /// Runs on from the time left.
    /// </summary>
    public void Play()
    {
        m_timeIsRunning = true;
    }

    public void AddTime(float time)
    {
        m_timeLeft += time;
    }

    void Update()
    {
        if (m_timeIsRunning)
        {
            m_timeLeft -= Time.deltaTime;
            if (m_timeLeft <= 0)
            {
                m_timeLeft = 0;
                m_timeIsRunning = false;

                if (eventTimeUp != null)
                    eventTimeUp();
            }
        }
    }
}
