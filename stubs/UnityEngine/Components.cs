// Stand-in for Unity's built-in components and assets. Physics, rendering and sound output are the host's:
// a Rigidbody keeps what it is told (AddRelativeForce adds up in force), a Renderer keeps its material's colour,
// an AudioSource keeps its clip and the one-shot clips it was given, and Sprite and AudioClip are blank
// placeholders named by their path (the art is missing).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyConstraints
    {
        None
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        public Vector3 force;

        public void AddRelativeForce(Vector3 added)
        {
            force = force + added;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class MeshCollider : Collider
    {
        public bool convex;
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        Material m_material;

        // Each renderer gets a material of its own, as Unity's material property does.
        public Material material
        {
            get { return m_material ?? (m_material = new Material()); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Camera : Component
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;
        public List<AudioClip> oneShots = new List<AudioClip>();

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip shot)
        {
            oneShots.Add(shot);
        }
    }
}
