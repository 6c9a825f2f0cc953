using System.Collections.Generic;
using UnityEngine;

public class SmombieMaker : MonoBehaviour
{
    List<Friend> m_allFriends;

    public PlayerInput m_playerInput;

    public float m_smombieMakingInterval = 2f;
    public float m_smombieIntervalChangeRate = 0.2f;
    public float m_smombieMinInterval = 0.5f;

    public int m_smombiesAtStart = 2;

    // Start is called before the first frame update
    void Start()
    {
        m_allFriends = new List<Friend>();
        m_allFriends.AddRange(FindObjectsOfType<Friend>());

        for (int i = 0; i < m_smombiesAtStart; i++)
        {
            MakeSmombie(true);
        }

        Invoke("MakeSmombie", m_smombieMakingInterval);
    }

    void MakeSmombie()
    {
        MakeSmombie(false);
    }

    void MakeSmombie(bool duringStart)
    {
        // Friends are filtered by comparing the state name with the text "Smombie".
        List<Friend> notSmombies = m_allFriends.FindAll((Friend f) => { return f.m_stateMachine.m_currentStateName != "Smombie"; });

        if (notSmombies.Count > 0)
        {
            int randomFriend = Random.Range(0, notSmombies.Count);

            notSmombies[randomFriend].BecomeSmombie();

            // There is a 30% chance of a second smombie. The list is queried again so the friend
            // just converted is not picked twice, and it may be empty by then.
            if (Random.Range(0, 100) < 30)
            {
                notSmombies = m_allFriends.FindAll((Friend f) => { return f.m_stateMachine.m_currentStateName != "Smombie"; });
                randomFriend = Random.Range(0, notSmombies.Count);

                if (notSmombies.Count > 0)
                    notSmombies[randomFriend].BecomeSmombie();
            }

            // Start-up calls neither speed up, reschedule nor check for loss.
            if (duringStart == false)
            {
                // The interval shrinks by the change rate down to the floor. With the defaults
                // that is 2, 1.8, ... down to 0.5.
                m_smombieMakingInterval -= m_smombieIntervalChangeRate;
                m_smombieMakingInterval = Mathf.Max(m_smombieMinInterval, m_smombieMakingInterval);

                Invoke("MakeSmombie", m_smombieMakingInterval);

                if (notSmombies.Count <= 2)
                {
                    // This cancels the call scheduled just above, so nothing fires after the loss.
                    CancelInvoke();

                    LoseGame();
                }
            }
        }
        else if (duringStart == false)
        {
            // None left to turn is a loss too.
            LoseGame();
        }
    }

    void LoseGame()
    {
        m_playerInput.OnGameOver();
    }
}
