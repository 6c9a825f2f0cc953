/*
 * Defines the three behaviours a Friend moves between under StateMachine, which calls Update on
 * the current state each frame. Each state reads the Friend's m_nearbyFriends list, which the
 * Friend refreshes on its own timer. Talking drops to Isolated when that list empties. Isolated
 * returns to Talking when the list fills, or becomes Smombie when its countdown ends. Smombie only
 * swaps the body models.
 */
using System;
using UnityEngine;

public class FriendStateBase : StateMachineState
{
    protected Friend m_friend;

    public override void OnInitializeState(GameObject stateMachineObject)
    {
        m_friend = stateMachineObject.GetComponent<Friend>();
    }
}




public class Isolated : FriendStateBase
{    
    float m_timeLeft;

    public override void OnEnterState(StateMachineState previousState)
    {
        m_friend.SetColor(m_friend.m_colorIsolated);

        // This is reset on each entry, so the full give-up time applies every time. For example,
        // with 1.5 seconds at about 60 frames per second, roughly 90 isolated frames lead to
        // Smombie.
        m_timeLeft = m_friend.m_isolatedGiveUpTime;

        m_friend.m_model.rotation = Quaternion.Euler(0f, 90f, 0f);
        m_friend.m_questionParticles.SetActive(true);
    }

    public override void Update()
    {
        // A neighbour wins over the countdown, because the countdown only advances while the list
        // is empty.
        if (m_friend.m_nearbyFriends.Count > 0)
        {
            m_friend.m_stateMachine.SetState(FriendState.Talking);
        }
        else
        {
            m_timeLeft -= Time.deltaTime;
            if (m_timeLeft <= 0)
            {
                m_friend.m_stateMachine.SetState(FriendState.Smombie);
            }
        }
    }

    public override void OnExitState(StateMachineState nextState)
    {
        m_friend.m_questionParticles.SetActive(false);
    }
}




public class Smombie : FriendStateBase
{
    public override void OnEnterState(StateMachineState previousState)
    {
        m_friend.SetColor(m_friend.m_colorSmombie);

        // The model is turned sideways before it is hidden, so it keeps this pose when exit
        // reactivates it, unless the next state turns it.
        m_friend.m_model.rotation = Quaternion.Euler(0f, 90f, 0f);
        m_friend.m_model.gameObject.SetActive(false);
        m_friend.m_modelSmombie.gameObject.SetActive(true);
    }

    /// <summary>
    /// Update is empty, so nothing inside this state leaves it; another caller such as
    /// Friend.GetPoked has to set a new state.
    /// </summary>
    public override void Update()
    {
    }

    public override void OnExitState(StateMachineState nextState)
    {
        m_friend.m_model.gameObject.SetActive(true);
        m_friend.m_modelSmombie.gameObject.SetActive(false);
    }
}

public class Talking : FriendStateBase
{
    float m_timeLeftTilFaceFriendt;

    float m_timeLeftTilUnInvincible;

    public override void OnEnterState(StateMachineState previousState)
    {
        m_friend.SetColor(m_friend.m_colorTalking);
        m_friend.m_friendConnection.localPosition = Vector3.zero;

        FaceNearbyFriend();

        // previousState is null only for the very first state set. Entering from Isolated or
        // Smombie makes the friend ignore BecomeSmombie for 0.7 seconds.
        if (previousState != null)
        {
            m_friend.m_invincible = true;
            m_timeLeftTilUnInvincible = 0.7f;
        }

        m_friend.m_speechParticles.SetActive(true);
    }

    public override void Update()
    {
        // The rest of Update still runs after this switch, and FaceNearbyFriend then does nothing
        // because the list is empty.
        if (m_friend.m_nearbyFriends.Count == 0)
        {
            m_friend.m_stateMachine.SetState(FriendState.Isolated);
        }

        // Make body orintation smoothly follow nearby friend.
        m_timeLeftTilFaceFriendt -= Time.deltaTime;
        if(m_timeLeftTilFaceFriendt <= 0)
        {
            m_timeLeftTilFaceFriendt = 0.4f;

            FaceNearbyFriend();
        }

        if(m_timeLeftTilUnInvincible > 0)
        {
            m_timeLeftTilUnInvincible -= Time.deltaTime;
            if(m_timeLeftTilUnInvincible <= 0)
            {
                m_friend.m_invincible = false;
            }
        }
    }

    private void FaceNearbyFriend()
    {
        // Rotate model towards speaking partner.
        if (m_friend.m_nearbyFriends.Count > 0)
        {
            // A random neighbour is picked on each refresh, so with several friends nearby the
            // partner may change every 0.4 seconds.
            Vector3 partner = m_friend.m_nearbyFriends[UnityEngine.Random.Range(0, m_friend.m_nearbyFriends.Count)].transform.position;
            // The connection's local z scale becomes this distance; for example, a partner 1.2
            // units away stretches it by 1.2.
            float friendDistance = Vector3.Distance(partner, m_friend.transform.position);

            // Connection.
            m_friend.m_friendConnection.LookAt(partner, Vector3.up);

            // Stretchy connection like in Hypnospace Outlaw :3
            m_friend.m_friendConnection.localScale = new Vector3(1, 1, friendDistance);

            // Move model.
            m_friend.m_model.rotation =
                BetterLookAt(m_friend.transform.position, partner);
        }
    }

    Quaternion BetterLookAt(Vector3 origin, Vector3 target)
    {
        return Quaternion.LookRotation(target - origin);
    }

    public override void OnExitState(StateMachineState nextState)
    {   
        m_friend.m_friendConnection.localScale = new Vector3(1, 1, 0.75f);
        m_friend.m_friendConnection.localRotation = Quaternion.identity;
        m_friend.m_friendConnection.localPosition = new Vector3(0, 0, -0.5f);

        // The countdown runs only while talking, so any grace left ends here.
        m_friend.m_invincible = false;

        m_friend.m_speechParticles.SetActive(false);
    }
}
