/*
 * Destroys this object's MeshRenderer on Awake, so the mesh is not drawn at runtime.
 */
using UnityEngine;

public class RemoveMeshRenderer : MonoBehaviour
{
    private void Awake()
    {
        Destroy(GetComponent<MeshRenderer>());
    }
}
