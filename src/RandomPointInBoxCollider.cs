/*
 * Returns a random point within the attached BoxCollider's world-space, axis-aligned bounds,
 * choosing each axis independently between the bounds' minimum and maximum.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class RandomPointInBoxCollider : MonoBehaviour
{
    private BoxCollider boxCollider;

    void Awake()
    {
        boxCollider = GetComponent<BoxCollider>();
    }

    public Vector3 RandomPoint()
    {
        Vector3 min = boxCollider.bounds.min;
        Vector3 max = boxCollider.bounds.max;

        return new Vector3(Random.Range(min.x, max.x),
            Random.Range(min.y, max.y),
            Random.Range(min.z, max.z));
    }
}
