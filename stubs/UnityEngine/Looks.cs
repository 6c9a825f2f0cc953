// A stand-in for the game engine (see README.md): it draws nothing and plays no sound, but
// keeps what it was told.
using System;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        [NonSerialized] Material m_material;

        // A material of its own.
        public Material material { get { return m_material ?? (m_material = new Material { name = name }); } }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5;

        // From the screen point on the camera's plane, along its forward.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float unit = orthographicSize / (Host.ScreenHeight / 2f);
            Vector3 offset = new Vector3((pos.x - Host.ScreenWidth / 2f) * unit, (pos.y - Host.ScreenHeight / 2f) * unit, 0);
            return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float pitch = 1;

        // The clip last given to PlayOneShot.
        public AudioClip lastPlayedClip { get; private set; }

        public void PlayOneShot(AudioClip clip) { lastPlayedClip = clip; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    public static class GUILayout
    {
        public static void Label(string text) { Host.Labels.Add(text); }
    }
}
