// Stand-in for the Unity engine's physics: colliders as upright, unscaled shapes tested by their
// world bounds (spheres as spheres), Physics.Raycast, Linecast and OverlapSphereNonAlloc,
// Rigidbody (velocity only, no gravity) and LineRenderer. No mesh collision is rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2,
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        /// <summary>
        /// Always the collider's own transform; Unity gives the attached Rigidbody's transform when
        /// the collider has one.
        /// </summary>
        public Transform transform => collider ? collider.transform : null;
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
    }

    /// <summary>
    /// Has no enabled switch, so every collider on an active object of a masked layer is queried;
    /// Unity skips disabled colliders.
    /// </summary>
    public abstract class Collider : Component
    {
        public bool isTrigger { get; set; }

        /// <summary>The world axis-aligned box around the collider.</summary>
        public abstract Bounds bounds { get; }

        protected Vector3 WorldCenter(Vector3 center) => transform.position + transform.rotation * center;

        internal static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 gap = a.center - b.center;
            Vector3 reach = a.extents + b.extents;
            return Mathf.Abs(gap.x) < reach.x && Mathf.Abs(gap.y) < reach.y && Mathf.Abs(gap.z) < reach.z;
        }

        /// <summary>Where the ray enters the shape; a ray that starts inside does not hit it.</summary>
        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            Bounds box = bounds;
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            normal = Vector3.zero;
            distance = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float origin = Axis(ray.origin, axis);
                float direction = Axis(ray.direction, axis);
                float min = Axis(box.min, axis);
                float max = Axis(box.max, axis);
                if (Mathf.Abs(direction) < 1e-8f)
                {
                    if (origin < min || origin > max)
                    {
                        return false;
                    }
                    continue;
                }
                float near = ((direction > 0f ? min : max) - origin) / direction;
                float far = ((direction > 0f ? max : min) - origin) / direction;
                if (near > enter)
                {
                    enter = near;
                    normal = axis == 0 ? new Vector3(-Math.Sign(direction), 0f, 0f) : axis == 1 ? new Vector3(0f, -Math.Sign(direction), 0f) : new Vector3(0f, 0f, -Math.Sign(direction));
                }
                exit = Mathf.Min(exit, far);
            }
            distance = enter;
            return enter > 0f && enter <= exit;
        }

        /// <summary>Whether the shape touches the sphere.</summary>
        internal virtual bool Touches(Vector3 center, float radius)
        {
            Bounds box = bounds;
            Vector3 min = box.min;
            Vector3 max = box.max;
            var closest = new Vector3(Mathf.Clamp(center.x, min.x, max.x), Mathf.Clamp(center.y, min.y, max.y), Mathf.Clamp(center.z, min.z, max.z));
            return Vector3.Distance(closest, center) <= radius;
        }

        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                // The box of the turned box: each world extent sums the turned axes' reach.
                Vector3 half = size * 0.5f;
                Vector3 x = transform.rotation * new Vector3(half.x, 0f, 0f);
                Vector3 y = transform.rotation * new Vector3(0f, half.y, 0f);
                Vector3 z = transform.rotation * new Vector3(0f, 0f, half.z);
                var extents = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
                return new Bounds(WorldCenter(center), extents * 2f);
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds => new Bounds(WorldCenter(center), Vector3.one * (2f * radius));

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = WorldCenter(center);
            Vector3 toOrigin = ray.origin - c;
            float b = Vector3.Dot(toOrigin, ray.direction);
            float discriminant = b * b - (Vector3.Dot(toOrigin, toOrigin) - radius * radius);
            distance = -b - (float)Math.Sqrt(Math.Max(discriminant, 0f));
            normal = (ray.origin + ray.direction * distance - c).normalized;
            return discriminant >= 0f && distance > 0f;
        }

        internal override bool Touches(Vector3 position, float r) => Vector3.Distance(WorldCenter(center), position) <= radius + r;
    }

    /// <summary>An upright capsule, tested by its bounds.</summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        public override Bounds bounds => new Bounds(WorldCenter(center), new Vector3(2f * radius, Mathf.Max(height, 2f * radius), 2f * radius));
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, true);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            // UseGlobal hits triggers, as Unity does with Physics.queriesHitTriggers at its
            // default of true; that setting is not modelled here.
            return Cast(ray, out hitInfo, maxDistance, layerMask, queryTriggerInteraction != QueryTriggerInteraction.Ignore);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask)
        {
            return Cast(new Ray(start, end - start), out hitInfo, Vector3.Distance(start, end), layerMask, true);
        }

        /// <summary>The colliders that touch the sphere, no more than results holds; returns the count.</summary>
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask)
        {
            int count = 0;
            foreach (Collider collider in Colliders(layerMask, true).Where(c => c.Touches(position, radius)).Take(results.Length))
            {
                results[count++] = collider;
            }
            return count;
        }

        static bool Cast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, bool hitTriggers)
        {
            hitInfo = default;
            float nearest = maxDistance;
            foreach (Collider collider in Colliders(layerMask, hitTriggers))
            {
                if (collider.Intersect(ray, out float distance, out Vector3 normal) && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo = new RaycastHit { collider = collider, point = ray.origin + ray.direction * distance, normal = normal, distance = distance };
                }
            }
            return hitInfo.collider;
        }

        /// <summary>The colliders on active objects of those layers.</summary>
        internal static List<Collider> Colliders(int layerMask, bool triggers)
        {
            return Engine.objects.Where(go => go.activeInHierarchy && (layerMask & (1 << go.layer)) != 0)
                .SelectMany(go => go.components.OfType<Collider>()).Where(c => triggers || !c.isTrigger).ToList();
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }

        internal override void EngineUpdate()
        {
            // Moves by deltaTime in the per-frame engine update and passes through colliders;
            // Unity integrates in the fixed physics step and resolves contacts.
            transform.position = transform.position + velocity * Time.deltaTime;
        }
    }

    public class LineRenderer : Component
    {
        /// <summary>
        /// Holds two fixed points and draws nothing; Unity's LineRenderer has a settable
        /// positionCount and renders the line.
        /// </summary>
        readonly Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }
}
