// Stands in for the Unity engine: boxes, bodies that move by their velocity, rays and contacts.
// No physics engine: no gravity, no collision response, no drag.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // Velocity changes at once here, while Unity applies an added force during its next
            // physics step.
            velocity += force / mass * (mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>An axis-aligned box centred on the transform, sized by its localScale.</summary>
    public class BoxCollider : Collider
    {
        /// <summary>
        /// Rotation and any collider size or centre are ignored here, while Unity's box collider
        /// turns with its transform.
        /// </summary>
        internal Vector3 min => transform.position - transform.localScale * 0.5f;
        internal Vector3 max => transform.position + transform.localScale * 0.5f;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Transform transform;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;

        public Transform transform => gameObject.transform;
    }

    public static class Physics
    {
        internal static readonly HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

        private static List<BoxCollider> Boxes(int layerMask)
        {
            return Engine.Components().OfType<BoxCollider>().Where(b => b.enabled && (layerMask & (1 << b.gameObject.layer)) != 0).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            // Mask -1 takes boxes on every layer, while Unity's default mask leaves out the Ignore
            // Raycast layer.
            return Cast(origin, direction, out hitInfo, maxDistance, -1);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, out _, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Cast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, -1);
        }

        /// <summary>The nearest box along the ray, skipping boxes that hold the ray's origin.</summary>
        private static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            Vector3 dir = direction.normalized;
            float nearest = maxDistance;
            bool found = false;
            foreach (BoxCollider box in Boxes(layerMask))
            {
                Vector3 min = box.min, max = box.max;
                float enter = 0f, leave = nearest;
                bool inside = true;
                for (int i = 0; i < 3; i++)
                {
                    inside &= origin[i] >= min[i] && origin[i] <= max[i];
                    if (Math.Abs(dir[i]) < 1e-9f)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i])
                        {
                            leave = -1f;
                        }
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    leave = Math.Min(leave, Math.Max(t1, t2));
                }
                if (!inside && enter <= leave)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { point = origin + dir * enter, transform = box.transform };
                    found = true;
                }
            }
            return found;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            return Boxes(layerMask).Any(b =>
            {
                Vector3 min = b.min, max = b.max;
                var closest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
                return (closest - position).magnitude <= radius;
            });
        }

        /// <summary>
        /// Sends OnCollisionEnter to both objects when a box with a Rigidbody starts to touch another
        /// box, and OnCollisionExit when they part; a contact whose box went away just ends.
        /// </summary>
        internal static void Contacts()
        {
            List<BoxCollider> boxes = Boxes(-1);
            var touching = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if ((a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && Touching(a, b))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in touching.Where(p => !contacts.Contains(p)).ToList())
            {
                Collide(a, b, "OnCollisionEnter");
                Collide(b, a, "OnCollisionEnter");
            }
            foreach (var (a, b) in contacts.Where(p => !touching.Contains(p)).ToList())
            {
                if (boxes.Contains(a) && boxes.Contains(b))
                {
                    Collide(a, b, "OnCollisionExit");
                    Collide(b, a, "OnCollisionExit");
                }
            }
            contacts.Clear();
            contacts.UnionWith(touching);
        }

        private static bool Touching(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            Vector3 reach = (a.transform.localScale + b.transform.localScale) * 0.5f;
            return Math.Abs(d.x) <= reach.x + 1e-4f && Math.Abs(d.y) <= reach.y + 1e-4f && Math.Abs(d.z) <= reach.z + 1e-4f;
        }

        /// <summary>Tells self's scripts of other, with the normal on the axis of least overlap.</summary>
        private static void Collide(BoxCollider self, BoxCollider other, string message)
        {
            Vector3 d = self.transform.position - other.transform.position;
            Vector3 reach = (self.transform.localScale + other.transform.localScale) * 0.5f;
            int axis = 0;
            for (int i = 1; i < 3; i++)
            {
                if (reach[i] - Math.Abs(d[i]) < reach[axis] - Math.Abs(d[axis]))
                {
                    axis = i;
                }
            }
            float sign = d[axis] < 0 ? -1f : 1f;
            var normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
            Vector3 low = self.min, high = self.max, otherLow = other.min, otherHigh = other.max;
            var point = new Vector3(
                (Math.Max(low.x, otherLow.x) + Math.Min(high.x, otherHigh.x)) / 2,
                (Math.Max(low.y, otherLow.y) + Math.Min(high.y, otherHigh.y)) / 2,
                (Math.Max(low.z, otherLow.z) + Math.Min(high.z, otherHigh.z)) / 2);
            var collision = new Collision { gameObject = other.gameObject, contacts = new[] { new ContactPoint { point = point, normal = normal } } };
            Engine.SendToObject(self.gameObject, message, collision);
        }
    }
}
