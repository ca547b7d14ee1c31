// The plain stand-in of the Unity engine (part 10: 2D physics types, nothing simulated).
// The host reports collisions by sending the collision messages (SendMessage with a Collision2D).
using System;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force = 0,
        Impulse = 1
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezeAll = 7
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool simulated { get; set; } = true;
        public RigidbodyConstraints2D constraints { get; set; }

        // Mass 1: an impulse changes the velocity by the force at once; a force does so over one
        // physics step (0.02 s).
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force * (mode == ForceMode2D.Impulse ? 1f : 0.02f);
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public sealed class BoxCollider2D : Collider2D
    {
    }

    // What OnCollisionEnter2D receives: the other object and its collider.
    public class Collision2D
    {
        // The stand-in's own constructor, for the host that reports a collision with another object.
        public Collision2D(GameObject other)
        {
            gameObject = other;
            collider = other.GetComponent<Collider2D>();
        }

        public GameObject gameObject { get; }
        public Collider2D collider { get; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

        internal static void Reset() { gravity = new Vector2(0f, -9.81f); }
    }
}
