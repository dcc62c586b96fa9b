// Part of the engine's plain stand-in: UnityEngine.Physics, rays and overlap messages without dynamics.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Ray casts against box and sphere colliders, and the fixed step's joints and overlap messages.</summary>
    public static class Physics
    {
        // Collider pairs overlapping at the last step, so Enter is sent only when an overlap starts.
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>The nearest non-trigger collider hit within maxDistance; a ray starting inside a collider misses it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.isTrigger || !c.Cast(origin, direction, out float distance, out Vector3 normal) || distance > maxDistance) continue;
                if (hitInfo.collider == null || distance < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = c, distance = distance, point = origin + direction * distance, normal = normal };
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// One fixed step of dt seconds: hinge joints step, then each pair of colliders of different bodies
        /// (at least one has a body; bodies joined by a hinge never touch) whose world boxes start to overlap
        /// gets OnTriggerEnter (if either is a trigger) or OnCollisionEnter, on both sides.
        /// </summary>
        public static void Simulate(float dt)
        {
            HingeJoint[] joints = Object.FindObjectsOfType<HingeJoint>();
            foreach (HingeJoint joint in joints) joint.Step(dt);

            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            Bounds[] boxes = new Bounds[colliders.Length];
            Rigidbody[] bodies = new Rigidbody[colliders.Length];
            for (int i = 0; i < colliders.Length; i++)
            {
                boxes[i] = colliders[i].bounds;
                bodies[i] = colliders[i].attachedRigidbody;
            }
            var now = new HashSet<(Collider, Collider)>();
            var started = new List<(int, int)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (bodies[i] == bodies[j] || Joined(joints, bodies[i], bodies[j]) || !boxes[i].Intersects(boxes[j])) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a))) started.Add((i, j));
                }
            touching = now;

            foreach (var (i, j) in started)
            {
                bool trigger = colliders[i].isTrigger || colliders[j].isTrigger;
                Send(colliders[i], trigger ? colliders[j] : Meet(colliders[i], bodies[i], boxes[i], colliders[j], bodies[j], boxes[j]));
                Send(colliders[j], trigger ? colliders[i] : Meet(colliders[j], bodies[j], boxes[j], colliders[i], bodies[i], boxes[i]));
            }
        }

        static bool Joined(HingeJoint[] joints, Rigidbody a, Rigidbody b)
        {
            foreach (HingeJoint joint in joints)
            {
                Rigidbody own = joint.GetComponent<Rigidbody>(), other = joint.connectedBody;
                if (other != null && (own == a && other == b || own == b && other == a)) return true;
            }
            return false;
        }

        // OnTriggerEnter(Collider) or OnCollisionEnter(Collision) to the collider's object and, when it
        // differs, to its body's object.
        static void Send(Collider c, object value)
        {
            string message = value is Collision ? "OnCollisionEnter" : "OnTriggerEnter";
            c.gameObject.SendMessage(message, value);
            Rigidbody body = c.attachedRigidbody;
            if (body != null && body.gameObject != c.gameObject) body.gameObject.SendMessage(message, value);
        }

        // The collision as self sees it: one contact at the centre of the overlap box, its normal along the
        // axis of least overlap, pointing from the other collider toward self.
        static Collision Meet(Collider self, Rigidbody selfBody, Bounds selfBox, Collider other, Rigidbody otherBody, Bounds otherBox)
        {
            Vector3 lo = Vector3.Max(selfBox.min, otherBox.min), hi = Vector3.Min(selfBox.max, otherBox.max), depth = hi - lo;
            int axis = depth.x <= depth.y && depth.x <= depth.z ? 0 : depth.y <= depth.z ? 1 : 2;
            float side = Mathf.Sign(selfBox.center[axis] - otherBox.center[axis]);
            var contact = new ContactPoint
            {
                point = (lo + hi) * 0.5f,
                normal = new Vector3(axis == 0 ? side : 0, axis == 1 ? side : 0, axis == 2 ? side : 0),
                thisCollider = self,
                otherCollider = other
            };
            return new Collision
            {
                relativeVelocity = (selfBody != null ? selfBody.velocity : Vector3.zero) - (otherBody != null ? otherBody.velocity : Vector3.zero),
                contacts = new[] { contact },
                collider = other
            };
        }
    }
}
