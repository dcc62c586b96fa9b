// Part of the engine's plain stand-in: UnityEngine.Collision, ContactPoint and RaycastHit.
namespace UnityEngine
{
    /// <summary>Where two colliders touch; the normal points from the other collider toward this one.</summary>
    public struct ContactPoint
    {
        public Vector3 point, normal;
        public Collider thisCollider, otherCollider;
    }

    /// <summary>What OnCollisionEnter receives: the collider touched, and how they met.</summary>
    public class Collision
    {
        /// <summary>The receiver's body velocity minus the other's (no body: still).</summary>
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts;
        public Collider collider;

        /// <summary>The touched collider's object, body and transform (the body's if it has one).</summary>
        public GameObject gameObject { get { return collider.gameObject; } }
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
    }

    /// <summary>What Physics.Raycast found (collider null on a miss): distance from the origin, world point, normal.</summary>
    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point, normal;

        /// <summary>The hit collider's body (or null) and transform.</summary>
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }
}
