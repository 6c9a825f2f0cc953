using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// A crowd member driven by StateMachine states named after FriendState.
/// </summary>
public class Friend : MonoBehaviour
{
    private RaycastHit[] m_hitBuffer;

    public List<Friend> m_nearbyFriends;

    /// <summary>
    /// Distance in which the agent searches for nearby friends.
    /// </summary>
    public float m_talkingRange = 1.5f;

    /// <summary>
    /// Will give up and turn into smombie after this time if not close to a friend.
    /// </summary>
    public float m_isolatedGiveUpTime = 1.5f;

    /// <summary>
    /// The chance that a friend spawns as a smombie.
    /// </summary>
    public float m_startAsSmombieChance = 30;

    private readonly float kCheckSurroundingsInterval = 0.5f;
    private readonly int kHitBufferLength = 10;

    [HideInInspector]
    public StateMachine m_stateMachine;
    public Color m_colorTalking;
    public Color m_colorIsolated;
    public Color m_colorSmombie;

    public Transform m_friendConnection;
    public Renderer[] m_renderers;
    public Renderer m_face;
    public Transform m_model;
    public Transform m_modelSmombie;
    public Material m_matHappy;
    public Material m_matSad;

    public GameObject m_questionParticles;
    public GameObject m_speechParticles;

    public Timer m_jumpTimer;
    public AnimationCurve m_jumpCurve;

    public bool m_invincible = false;

    public Renderer m_shirt;
    public Renderer m_shirtSmombie;

    AudioSource m_audio;
    public ObjectRandomizer m_soundRandomizer;

    public Renderer m_faceRenderer;

    void Awake()
    {
        m_audio = GetComponent<AudioSource>();
        m_stateMachine = GetComponent<StateMachine>();
        m_hitBuffer = new RaycastHit[kHitBufferLength];
        m_nearbyFriends = new List<Friend>();
        m_questionParticles.SetActive(false);
        // Scans twice a second, so the nearby list can be up to 0.5 s old.
        InvokeRepeating("CheckSurroundings", kCheckSurroundingsInterval, kCheckSurroundingsInterval);

        m_model.gameObject.SetActive(true);
        m_modelSmombie.gameObject.SetActive(false);

        m_jumpTimer.eventTimeUp += OnJumpEnd;
    }

    void Start()
    {
        // The chance is a percentage on a 0–100 scale, e.g. 30 makes about 30% of friends start as
        // smombies.
        if(UnityEngine.Random.Range(0f,100f) < m_startAsSmombieChance)
        {
            BecomeSmombie();
        }

        RefreshNearbyFriends();

        // Needs a scene object named "ShirtColors" with a ColorRandomizer. Both shirts get the
        // same color so it survives the model swap.
        Color defaultColor = GameObject.Find("ShirtColors").GetComponent<ColorRandomizer>().RandomColor();
        m_shirt.material.color = defaultColor;
        m_shirtSmombie.material.color = defaultColor;
    }

    void Update()
    {
        if(m_jumpTimer.TimeIsRunning)
        {
            // Ratio of time left to interval, e.g. 0.25 left of 0.5 gives 0.5 on the curve.
            float progress = m_jumpTimer.TimeLeft / m_jumpTimer.IntervalTime;
            
            SetHeight(m_jumpCurve.Evaluate(progress));
        }
    }

    void OnJumpEnd()
    {
        SetHeight(0);
    }

    void SetHeight(float height)
    {
        m_model.localPosition = new Vector3(0f, height, 0f);
        // Both models move together so a swap mid-jump keeps the height.
        m_modelSmombie.localPosition = new Vector3(0f, height, 0f);
    }

    /// <summary>
    /// Sets friends body color.
    /// </summary>
    /// <param name="color"></param>
    public void SetColor(Color color)
    {
        foreach (Renderer renderer in m_renderers)
            renderer.material.color = color;
    }

    /// <summary>
    /// Smomb in the horibles entities.
    /// </summary>
    public void BecomeSmombie()
    {
        // Invincibility (set briefly on entering Talking) blocks the switch.
        if (m_invincible != true)
            m_stateMachine.SetState(FriendState.Smombie);
        else
            return;
    }

    public void GetPoked()
    {
        // Only a smombie changes state when poked; other states just jump and play a sound.
        if(m_stateMachine.IsCurrentState(FriendState.Smombie))
        {
            m_stateMachine.SetState(FriendState.Talking);
        }

        m_jumpTimer.StartTimer();

        AudioClip clip = (AudioClip)m_soundRandomizer.RandomObject();
        // Random pitch between 0.7 and 1.4 keeps repeated pokes from sounding identical.
        m_audio.pitch = UnityEngine.Random.Range(0.7f, 1.4f);
        m_audio.PlayOneShot(clip);
    }
        
    /// <summary>
    /// Checks for nearby friends.
    /// </summary>
    void CheckSurroundings()
    {   
        // Smombies skip the scan, so their list keeps whatever the last scan found.
        if(m_stateMachine.IsCurrentState(FriendState.Talking) || 
            m_stateMachine.IsCurrentState(FriendState.Isolated))
            RefreshNearbyFriends();
    }

    public void RefreshNearbyFriends()
    {
        m_nearbyFriends.Clear();

        // Casts a sphere of radius m_talkingRange down from 5 units above. At most 10 hits fit in
        // the buffer; more are dropped. It is cleared first, so no hit of an earlier scan is read.
        Array.Clear(m_hitBuffer, 0, m_hitBuffer.Length);
        if (Physics.SphereCastNonAlloc(new Ray(transform.position + Vector3.up * 5, Vector3.down),
            m_talkingRange,
            m_hitBuffer) > 0)
        {
            foreach (RaycastHit hit in m_hitBuffer)
            {
                // if we've hit something
                if (hit.collider != null)
                {
                    // if it's another friend
                    if (hit.collider.tag == "Friend")
                    {
                        // get the friend's component
                        Friend nearbyFriend = hit.collider.transform.parent.GetComponent<Friend>();
                        // if it's not myself
                        // or smombie
                        if (nearbyFriend != this && 
                            nearbyFriend.m_stateMachine.IsCurrentState(FriendState.Smombie) == false)
                        {
                            m_nearbyFriends.Add(nearbyFriend);
                        }
                    }
                }
            }
        }
    }   
}
