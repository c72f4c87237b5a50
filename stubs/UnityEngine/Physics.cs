// A plain stand-in for the Unity engine, written from the game's own calls; no engine is rebuilt here.
// 2D physics: a body moves by its velocity each frame; circles that come to overlap get OnCollisionEnter2D.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class CircleCollider2D : Component
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }

        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }
    }
}
