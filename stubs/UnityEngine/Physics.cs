// Stand-in for the Unity engine (UnityEngine): 2D physics. Bodies fall and move by their velocity
// each fixed step; there is no contact detection: the host reports contacts with SendMessage
// (OnTriggerEnter2D, OnTriggerExit2D, OnCollisionEnter2D), as the physics engine would.
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static void Step(float dt)
        {
            // Unity also applies linear and angular drag each step; this stub has none.
            foreach (Rigidbody2D rb in Host.Bodies.ToArray())
            {
                if (rb.destroyed || !rb.gameObject.activeInHierarchy) continue;
                if (!rb.isKinematic) rb.velocity += gravity * rb.gravityScale * dt;
                if (rb.velocity != Vector2.zero) rb.transform.position += (Vector3)(rb.velocity * dt);
                if (rb.angularVelocity != 0)
                {
                    Vector3 e = rb.transform.localEulerAngles;
                    rb.transform.localEulerAngles = new Vector3(e.x, e.y, e.z + rb.angularVelocity * dt);
                }
            }
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        /// <summary>Degrees per second.</summary>
        public float angularVelocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;

        /// <summary>A disc of radius 0.5.</summary>
        public float inertia { get { return mass * 0.125f; } }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            // Unity derives inertia from the attached colliders; here it is always mass times
            // 0.125, so an impulse torque of 1 on mass 1 adds 8 rad/s, about 458 degrees a second.
            angularVelocity += torque / inertia * Mathf.Rad2Deg * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float d = 2 * radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
                return new Bounds(transform.position, new Vector3(d, d, 0));
            }
        }
    }

    public class Joint2D : Behaviour { }
    public class HingeJoint2D : Joint2D { }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    public class Collision2D
    {
        public Collider2D collider { get; private set; }
        public ContactPoint2D[] contacts { get; private set; }
        public GameObject gameObject { get { return collider.gameObject; } }

        /// <summary>Not Unity's: the host builds the contact that the physics engine would report.</summary>
        public Collision2D(Collider2D collider, Vector2 point, Vector2 normal)
        {
            this.collider = collider;
            contacts = new[] { new ContactPoint2D { point = point, normal = normal } };
        }
    }
}
