using UnityEngine;

public class ScaleAnimation : MonoBehaviour
{
    Timer m_timer;

    float m_minSize;
    public float m_maxSize = 80f;

    public AnimationCurve m_curve;

    // Start is called before the first frame update
    void Start()
    {
        // The x scale is taken as the uniform starting size.
        m_minSize = transform.localScale.x;
        
        m_timer = GetComponent<Timer>();
        m_timer.StartTimer();
    }

    // Update is called once per frame
    void Update()
    {
        // The ratio falls from 1 toward 0 as the timer counts down, so the curve is sampled in
        // reverse.
        float percent = m_timer.TimeLeft / m_timer.IntervalTime;

        float curvePercent = m_curve.Evaluate(percent);

        float scale = Mathf.Lerp(m_minSize, m_maxSize, curvePercent);
        transform.localScale = new Vector3(scale, scale, scale);
    }
}
