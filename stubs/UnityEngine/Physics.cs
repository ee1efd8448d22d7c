// Stand-in for the Unity engine, not Unity: box colliders, raycasts and rigidbodies, plain
// (axis-aligned boxes, no collision response), doing what the game's scripts ask of them.
using System;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box of the given size around the object's position plus center.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 Min { get { return transform.position + center - size / 2f; } }
        internal Vector3 Max { get { return transform.position + center + size / 2f; } }

        internal bool Overlaps(BoxCollider o)
        {
            Vector3 a = Min, b = Max, c = o.Min, d = o.Max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }

        // Distance along a unit direction to where the ray enters the box; NaN on a miss or when
        // the origin lies inside.
        internal float Enter(Vector3 o, Vector3 d, out Vector3 normal)
        {
            Vector3 min = Min, max = Max;
            float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
            normal = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float oi = axis == 0 ? o.x : axis == 1 ? o.y : o.z, di = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z, hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi) return float.NaN;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di, sign = -1f;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; sign = 1f; }
                if (t1 > tNear)
                {
                    tNear = t1;
                    normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
                }
                tFar = Math.Min(tFar, t2);
            }
            if (tNear > tFar || tNear < 0) return float.NaN;
            return tNear;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Rigidbody rigidbody { get { return collider == null ? null : collider.GetComponent<Rigidbody>(); } }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance); }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            Vector3 d = direction.normalized;
            if (d == Vector3.zero || float.IsNaN(origin.x + origin.y + origin.z)) return false;
            float best = maxDistance;
            foreach (GameObject go in EngineHost.objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (!(c is BoxCollider box) || !box.enabled) continue;
                    float t = box.Enter(origin, d, out Vector3 normal);
                    if (float.IsNaN(t) || t > best) continue;
                    best = t;
                    hitInfo = new RaycastHit { collider = box, point = origin + d * t, normal = normal, distance = t };
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;
        public bool useGravity = true;
        Vector3 force, torque;

        public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
        public void AddForce(Vector3 f, ForceMode mode) { force += f; }

        /// <summary>Mass and inertia are 1, so a force and an acceleration act alike.</summary>
        public void AddRelativeTorque(Vector3 t, ForceMode mode) { torque += transform.rotation * t; }

        /// <summary>A push away from the explosion, fading to nothing at its radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            Vector3 away = transform.position - explosionPosition;
            float dist = away.magnitude;
            // A zero radius pushes nothing here unless the body sits at the centre, where the fade
            // becomes 0/0 and gives NaN. Unity applies the full force at any distance when the
            // radius is zero.
            if (dist > explosionRadius) return;
            Vector3 dir = dist > 1e-5f ? away / dist : Vector3.up;
            AddForce(dir * explosionForce * (1f - dist / explosionRadius));
        }

        internal void Integrate(float dt)
        {
            velocity += force * dt;
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
            // No angular drag is applied, so spin persists until torque changes it, unlike a Unity
            // body, which loses spin through its default angularDrag of 0.05.
            angularVelocity += torque * dt;
            force = torque = Vector3.zero;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            transform.position += velocity * dt;
            double h = angularVelocity.magnitude * dt / 2.0;
            if (h > 0)
            {
                Vector3 axis = angularVelocity.normalized;
                float s = (float)Math.Sin(h);
                transform.rotation = new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(h)) * transform.rotation;
            }
        }
    }
}
