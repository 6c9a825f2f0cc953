/*
 * Handles the player's poke. A click raycasts from the camera, plays particles at the hit point,
 * pokes any Friend caught by a sphere cast and restarts the cooldown Timer. Each frame the two
 * fill bars and the label show cooldown progress and whether a poke is allowed. OnGameOver, called
 * from outside, stops poking, records the rounded time as a score, shows the panel and reveals its
 * buttons after a delay. Update then widens the camera over the game-over duration, and Escape
 * reloads scene 0 at any time.
 */
using TMPro;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerInput : MonoBehaviour
{
	public Camera m_camera;

    public Transform m_particlesTransform;
    public ParticleSystem m_particleSystem;

    int m_friendMask;

    public Timer m_cooldownTimer;
    public Image m_barLeft;
    public Image m_barRight;

    public FadeInOut m_cantPokeEffect;

    float m_halfCooldownInterval;
    public Color m_colorPokeYes;
    public Color m_colorPokeNo;
    public Color m_colorPokeYesText;
    public Color m_colorPokeNoText;

    public GameObject m_canPokeText;
    public TMP_Text m_canPokeTextText;

    public GameObject m_gameOverPanel;
    public GameObject m_gameOverButtons;
    public float m_sphereCastRadius = 0.5f;

    public float m_gameOverDuration = 15f;
    public float m_gameOverButtonTime = 2f;
    public float m_gameOverZoom = 1.5f;

    bool m_gameOver;
    float m_gameOverTimeLeft;
    float m_defaultCamSize;
    float m_gameOverCamSize;

    public TMP_Text m_highScoreText;


    void Awake()
	{
        m_friendMask = LayerMask.NameToLayer("Friends");
        m_cooldownTimer.eventTimeUp = OnCooldownEnded;

        // CanPoke compares TimeLeft to this half interval, so with an interval of 2 a poke is
        // allowed once less than 1 second is left.
        m_halfCooldownInterval = m_cooldownTimer.IntervalTime / 2f;

        m_gameOverPanel.SetActive(false);
        m_gameOverButtons.SetActive(false);

        m_defaultCamSize = m_camera.orthographicSize;
        m_gameOverCamSize = m_camera.orthographicSize + m_gameOverZoom;

        m_gameOverTimeLeft = m_gameOverDuration;
    }

    // Update is called once per frame
    void Update()
    {
		if (Input.GetMouseButtonDown(0))
		{
            if (CanPoke())
            {
                RaycastHit pokePosHit;

                Vector3 mousePos = Input.mousePosition;
                Ray ray = m_camera.ScreenPointToRay(mousePos);

                if (Physics.Raycast(ray, out pokePosHit, float.PositiveInfinity))
                {
                    m_particlesTransform.position = pokePosHit.point;
                    m_particleSystem.Play();

                    // A second, wider cast along the same ray decides who is poked, so a click
                    // near a Friend still counts. The Friend component is taken from the
                    // collider's parent.
                    if (Physics.SphereCast(ray, m_sphereCastRadius, out pokePosHit))
                    {
                        if (pokePosHit.collider.tag == "Friend")
                        {
                            pokePosHit.collider.transform.parent.GetComponent<Friend>().GetPoked();
                        }
                    }

                    m_cooldownTimer.AddTime(m_halfCooldownInterval);
                    m_cooldownTimer.Play();
                }
            }
            else
            {
                m_cantPokeEffect.RunEffect();
            }

		}

        if (m_cooldownTimer.TimeIsRunning)
        {
            // Goes from 0 with the full interval left up to 1 at zero; for example, TimeLeft 0.5
            // of an interval of 2 gives 0.75.
            float percent = 1f - (m_cooldownTimer.TimeLeft / m_cooldownTimer.IntervalTime);

            m_barLeft.fillAmount = percent;
            m_barRight.fillAmount = percent;

            if (CanPoke())
            {
                m_barLeft.color = m_colorPokeYes;
                m_barRight.color = m_colorPokeYes;
                m_canPokeTextText.text = "Poke People!";
                m_canPokeTextText.color = m_colorPokeYesText;
            }
            else
            {
                m_barLeft.color = m_colorPokeNo;
                m_barRight.color = m_colorPokeNo;
                m_canPokeTextText.text = "Cooldown!";
                m_canPokeTextText.color = m_colorPokeNoText;
            }
        }

        if (m_gameOver)
        {
            if (m_gameOverTimeLeft > 0f)
            {
                m_gameOverTimeLeft -= Time.deltaTime;

                float percent = m_gameOverTimeLeft / m_gameOverDuration;
                // percent falls from 1 to 0, so the size moves from the default toward the default
                // plus m_gameOverZoom; Lerp clamps any slightly negative percent.
                m_camera.orthographicSize = Mathf.Lerp(m_gameOverCamSize, m_defaultCamSize, percent);
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene(0);
        }
    }

    bool CanPoke()
    {
        return (m_gameOver == false && m_cooldownTimer.TimeLeft < m_halfCooldownInterval);
    }

    public void OnGameOver()
    {
        m_gameOver = true;

        m_barLeft.color = m_colorPokeNo;
        m_barRight.color = m_colorPokeNo;

        m_canPokeText.SetActive(false);

        m_gameOverPanel.SetActive(true);

        // The score is whole seconds since the scene loaded, rounded to the nearest integer.
        int finalTime = Mathf.RoundToInt(Time.timeSinceLevelLoad);

        HighScore.CheckHighscore(finalTime);

        m_highScoreText.text = "Time: " + finalTime.ToString() + "s";

        // Invoke finds the method by its name string, so renaming ActivateGameOverButtons stops
        // the buttons from appearing.
        Invoke("ActivateGameOverButtons", m_gameOverButtonTime);
    }

    void ActivateGameOverButtons()
    {
        m_gameOverButtons.SetActive(true);
    }

    void OnCooldownEnded()
    {
        // Fills both bars completely when the timer reports time up.
        m_barLeft.fillAmount = 1f;
        m_barRight.fillAmount = 1f;
    }
}
