// Stand-in for the Unity engine: physics. Rigidbodies integrate their forces each step, colliders
// are axis-aligned boxes, trigger boxes report entering and leaving, and Raycast finds the nearest
// box on the masked layers.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool useGravity = true;
        public Vector3 velocity;
        public Vector3 angularVelocity; // radians per second about the world axes
        private Vector3 force;
        private Vector3 torque;

        public void AddRelativeForce(Vector3 relativeForce)
        {
            force += transform.rotation * relativeForce;
        }

        public void AddRelativeTorque(float x, float y, float z)
        {
            torque += transform.rotation * new Vector3(x, y, z);
        }

        internal void Integrate(float deltaTime)
        {
            velocity += (force / mass + (useGravity ? new Vector3(0, -9.81f, 0) : Vector3.zero)) * deltaTime;
            velocity *= Mathf.Max(0, 1 - drag * deltaTime);
            angularVelocity = (angularVelocity + torque / mass * deltaTime) * Mathf.Max(0, 1 - angularDrag * deltaTime); // the mass stands for the inertia
            transform.position += velocity * deltaTime;
            float angle = angularVelocity.magnitude * deltaTime * Mathf.Rad2Deg;
            if (angle > 0)
            {
                transform.rotation = Quaternion.AngleAxis(angle, angularVelocity) * transform.rotation;
            }
            force = torque = Vector3.zero;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    /// <summary>
    /// An axis-aligned box around the object's position; rotation and scale are not applied.
    /// </summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 min => transform.position + center - size / 2;

        internal Vector3 max => transform.position + center + size / 2;

        internal bool Overlaps(BoxCollider other)
        {
            for (int i = 0; i < 3; i++)
            {
                if (min[i] >= other.max[i] || other.min[i] >= max[i])
                {
                    return false; // touching faces do not overlap
                }
            }
            return true;
        }

        internal bool Contains(Vector3 point)
        {
            return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y && point.z >= min.z && point.z <= max.z;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public float distance;
        public Vector3 point;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public static class Physics
    {
        private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>
        /// The nearest box on a masked layer, triggers included, skipping boxes that hold the
        /// ray's origin.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = maxDistance };
            bool found = false;
            foreach (BoxCollider box in Host.All<BoxCollider>().Where(b => (layerMask & (1 << b.gameObject.layer)) != 0 && !b.Contains(ray.origin)))
            {
                float near = 0, far = hitInfo.distance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Mathf.Abs(ray.direction[i]) < 1e-6f)
                    {
                        near = ray.origin[i] < box.min[i] || ray.origin[i] > box.max[i] ? float.MaxValue : near; // parallel and outside
                        continue;
                    }
                    float entry = (box.min[i] - ray.origin[i]) / ray.direction[i];
                    float exit = (box.max[i] - ray.origin[i]) / ray.direction[i];
                    near = Mathf.Max(near, Mathf.Min(entry, exit));
                    far = Mathf.Min(far, Mathf.Max(entry, exit));
                }
                if (near <= far)
                {
                    found = true;
                    hitInfo = new RaycastHit { distance = near, point = ray.origin + ray.direction * near };
                }
            }
            return found;
        }

        internal static void Clear()
        {
            touching.Clear();
        }

        /// <summary>
        /// Moves the rigidbodies, pushes their solid boxes out of other solid boxes, then sends
        /// OnTriggerEnter and OnTriggerExit where a rigidbody's box and another box start or stop
        /// overlapping and either is a trigger.
        /// </summary>
        internal static void Simulate()
        {
            List<BoxCollider> boxes = Host.All<BoxCollider>();
            List<Rigidbody> bodies = Host.All<Rigidbody>();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (Rigidbody body in bodies)
            {
                body.Integrate(Time.fixedDeltaTime);
                foreach (BoxCollider own in body.gameObject.components.OfType<BoxCollider>())
                {
                    foreach (BoxCollider other in boxes.Where(b => b.gameObject != body.gameObject && own.Overlaps(b)))
                    {
                        if (own.isTrigger || other.isTrigger)
                        {
                            now.Add((own, other));
                        }
                        else
                        {
                            // Solid boxes are only separated here; no OnCollisionEnter or other
                            // collision message is sent, as Unity would for a rigidbody hitting a
                            // solid collider.
                            PushOut(body, own, other);
                        }
                    }
                }
            }
            List<(BoxCollider, BoxCollider)> left = touching.Where(p => !now.Contains(p) && p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy).ToList();
            List<(BoxCollider, BoxCollider)> entered = now.Where(p => !touching.Contains(p)).ToList();
            touching = now;
            left.ForEach(p => Tell(p, "OnTriggerExit"));
            entered.ForEach(p => Tell(p, "OnTriggerEnter"));
        }

        private static void PushOut(Rigidbody body, BoxCollider own, BoxCollider other)
        {
            int axis = 0;
            float depth = float.MaxValue, sign = 0;
            for (int i = 0; i < 3; i++)
            {
                float up = other.max[i] - own.min[i], down = own.max[i] - other.min[i];
                if (up < depth)
                {
                    (depth, axis, sign) = (up, i, 1);
                }
                if (down < depth)
                {
                    (depth, axis, sign) = (down, i, -1);
                }
            }
            Vector3 shift = Vector3.zero, velocity = body.velocity;
            shift[axis] = sign * depth;
            body.transform.position += shift;
            if (velocity[axis] * sign < 0)
            {
                velocity[axis] = 0; // the body loses its velocity into the box
                body.velocity = velocity;
            }
        }

        /// <summary>
        /// Every MonoBehaviour of both objects hears of the other's box, enabled or not.
        /// </summary>
        private static void Tell((BoxCollider, BoxCollider) pair, string message)
        {
            foreach ((BoxCollider self, BoxCollider other) in new[] { pair, (pair.Item2, pair.Item1) })
            {
                foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    Host.Send(behaviour, message, other);
                }
            }
        }
    }
}
