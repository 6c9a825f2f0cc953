/*
 * Passes this object's OnTriggerEnter collider to the triggerEvent delegate, if any handler is
 * attached.
 */
using UnityEngine;

public class TriggerEventListener : MonoBehaviour
{
    public delegate void TriggerEvent(Collider collider);
    public TriggerEvent triggerEvent;

    private void OnTriggerEnter(Collider collider)
    {
        if (triggerEvent != null)
        {
            triggerEvent(collider);
        }
    }
}
