// Stand-in for Unity's physics: Sphere/Capsule/Box colliders, Rigidbody integration, raycasts,
// overlap tests and trigger events, plus the NavMeshAgent's straight walk. Plain shapes: a sphere
// is a sphere, a box or capsule counts by the world bounds of its rotated, scaled extent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        /// <summary>
        /// This stub always gives the collider's transform. Unity gives the transform of the
        /// attached Rigidbody when there is one.
        /// </summary>
        public Transform transform { get { return collider.transform; } }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
        internal virtual bool IsSphere { get { return false; } }
        internal virtual float WorldRadius { get { return 0; } }
        internal abstract Vector3 LocalExtents { get; }

        // Half sizes of the world bounds of the rotated, scaled extent.
        internal Vector3 WorldExtents
        {
            get
            {
                if (IsSphere)
                {
                    float r = WorldRadius;
                    return new Vector3(r, r, r);
                }
                Vector3 e = Vector3.Scale(LocalExtents, Abs(transform.lossyScale));
                Vector3 ax = transform.rotation * new Vector3(e.x, 0, 0);
                Vector3 ay = transform.rotation * new Vector3(0, e.y, 0);
                Vector3 az = transform.rotation * new Vector3(0, 0, e.z);
                return Abs(ax) + Abs(ay) + Abs(az);
            }
        }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.IsPrefab; } }
    }

    public sealed class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override bool IsSphere { get { return true; } }
        internal override float WorldRadius
        {
            get
            {
                Vector3 s = Abs(transform.lossyScale);
                return radius * Math.Max(s.x, Math.Max(s.y, s.z));
            }
        }
        internal override Vector3 LocalExtents { get { return new Vector3(radius, radius, radius); } }
    }

    public sealed class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        internal override Vector3 LocalExtents { get { return new Vector3(radius, Math.Max(height / 2, radius), radius); } }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal override Vector3 LocalExtents { get { return size / 2; } }
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity = true;
        public bool freezeRotation;
        public float mass = 1;
        Vector3 force, torque;
        Vector3? moveTo;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public void MovePosition(Vector3 p) { moveTo = p; }
        public void AddForce(Vector3 f) { force = force + f; }
        public void AddTorque(Vector3 t) { torque = torque + t; }

        internal void Integrate(float dt)
        {
            velocity = velocity + (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
            // Torque is divided by mass here, where Unity uses the body's inertia tensor. No drag
            // slows either velocity, unlike Unity's default angular drag of 0.05.
            angularVelocity = angularVelocity + torque / mass * dt;
            force = torque = Vector3.zero;
            Vector3 start = moveTo ?? transform.position;
            moveTo = null;
            transform.position = start + velocity * dt;
            if (!freezeRotation && angularVelocity.sqrMagnitude > 0)
            {
                Vector3 w = angularVelocity * dt * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(w.x, w.y, w.z) * transform.rotation;
            }
        }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static HashSet<long> touching = new HashSet<long>();

        static List<Collider> cached;
        static int cachedVersion = -1;

        // Rebuilt only when an object, component or active state changed since the last call.
        static List<Collider> Colliders()
        {
            if (cachedVersion == Engine.version)
            {
                return cached;
            }
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || go.prefab || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Collider)
                    {
                        list.Add((Collider)c);
                    }
                }
            }
            cached = list;
            cachedVersion = Engine.version;
            return list;
        }

        static Rigidbody Body(Collider c) { return c.GetComponentInParent<Rigidbody>(); }

        internal static void Step(float dt)
        {
            foreach (GameObject go in new List<GameObject>(Engine.objects))
            {
                if (go.destroyed || go.IsPrefab || !go.activeInHierarchy)
                {
                    continue;
                }
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body != null)
                {
                    body.Integrate(dt);
                }
                AI.NavMeshAgent agent = go.GetComponent<AI.NavMeshAgent>();
                if (agent != null)
                {
                    agent.Walk(dt);
                }
            }
            List<Collider> colliders = Colliders().FindAll(c => c.Live);
            // Only colliders with no Rigidbody above them count as solid. So, unlike Unity, bodies
            // pass through each other and no OnCollision messages are sent.
            List<Collider> solid = colliders.FindAll(c => !c.isTrigger && Body(c) == null);
            foreach (Collider c in colliders)
            {
                Rigidbody body = Body(c);
                if (c.isTrigger || body == null)
                {
                    continue;
                }
                foreach (Collider s in solid)
                {
                    Vector3 push;
                    if (Overlap(c, s, out push))
                    {
                        body.transform.position = body.transform.position + push;
                        Vector3 n = push.normalized;
                        float into = Vector3.Dot(body.velocity, n);
                        if (into < 0)
                        {
                            body.velocity = body.velocity - n * into;
                        }
                    }
                }
            }
            Triggers(colliders);
        }

        // Colliders that begin to overlap, one of them a trigger, tell both objects.
        static void Triggers(List<Collider> colliders)
        {
            HashSet<long> now = new HashSet<long>();
            List<Collider> triggers = colliders.FindAll(c => c.isTrigger);
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            foreach (Collider t in triggers)
            {
                foreach (Collider o in colliders)
                {
                    if (o == t || (o.isTrigger && o.id < t.id) || o.transform.root == t.transform.root)
                    {
                        continue;
                    }
                    Vector3 push;
                    if (Overlap(t, o, out push))
                    {
                        long key = ((long)Math.Min(t.id, o.id) << 32) | (uint)Math.Max(t.id, o.id);
                        now.Add(key);
                        if (!touching.Contains(key))
                        {
                            entered.Add(new KeyValuePair<Collider, Collider>(t, o));
                        }
                    }
                }
            }
            touching = now;
            foreach (KeyValuePair<Collider, Collider> pair in entered)
            {
                Send(pair.Key, pair.Value);
                Send(pair.Value, pair.Key);
            }
        }

        static void Send(Collider to, Collider other)
        {
            if (!to.Live || !other.Live)
            {
                return;
            }
            foreach (Component c in new List<Component>(to.gameObject.components))
            {
                if (c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled)
                {
                    Engine.Message((MonoBehaviour)c, "OnTriggerEnter", other);
                }
            }
        }

        // Whether a overlaps b, and the shortest push that takes a out of b.
        static bool Overlap(Collider a, Collider b, out Vector3 push)
        {
            push = Vector3.zero;
            Vector3 ca = a.WorldCenter, cb = b.WorldCenter;
            if (a.IsSphere && b.IsSphere)
            {
                Vector3 d = ca - cb;
                float r = a.WorldRadius + b.WorldRadius;
                if (d.sqrMagnitude >= r * r)
                {
                    return false;
                }
                float m = d.magnitude;
                push = (m > 1e-5f ? d / m : Vector3.up) * (r - m);
                return true;
            }
            if (a.IsSphere || b.IsSphere)
            {
                Collider sphere = a.IsSphere ? a : b;
                Collider box = a.IsSphere ? b : a;
                Vector3 sc = sphere.WorldCenter, bc = box.WorldCenter, e = box.WorldExtents;
                Vector3 closest = new Vector3(Mathf.Clamp(sc.x, bc.x - e.x, bc.x + e.x), Mathf.Clamp(sc.y, bc.y - e.y, bc.y + e.y), Mathf.Clamp(sc.z, bc.z - e.z, bc.z + e.z));
                Vector3 d = closest - sc;
                float r = sphere.WorldRadius;
                if (d.sqrMagnitude >= r * r)
                {
                    return false;
                }
                float m = d.magnitude;
                Vector3 outward = m > 1e-5f ? d / m : (bc - sc).normalized;
                // The box leaves the sphere along the outward direction; the sphere leaves the box the other way.
                push = outward * (r - m) * (box == a ? 1 : -1);
                return true;
            }
            Vector3 ea = a.WorldExtents, eb = b.WorldExtents;
            float px = ea.x + eb.x - Math.Abs(ca.x - cb.x);
            float py = ea.y + eb.y - Math.Abs(ca.y - cb.y);
            float pz = ea.z + eb.z - Math.Abs(ca.z - cb.z);
            if (px <= 0 || py <= 0 || pz <= 0)
            {
                return false;
            }
            if (py <= px && py <= pz)
            {
                push = new Vector3(0, ca.y >= cb.y ? py : -py, 0);
            }
            else if (px <= pz)
            {
                push = new Vector3(ca.x >= cb.x ? px : -px, 0, 0);
            }
            else
            {
                push = new Vector3(0, 0, ca.z >= cb.z ? pz : -pz);
            }
            return true;
        }

        static bool InMask(Collider c, int mask, QueryTriggerInteraction q)
        {
            return (mask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && q == QueryTriggerInteraction.Ignore);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            hit = new RaycastHit();
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                float d;
                if (!c.Live)
                {
                    continue;
                }
                if (InMask(c, layerMask, queryTriggerInteraction) && Intersect(ray, c, out d) && d <= best)
                {
                    best = d;
                    found = true;
                    hit = new RaycastHit { collider = c, point = ray.origin + ray.direction * d, distance = d };
                }
            }
            return found;
        }

        /// <summary>
        /// A ray that starts inside a sphere hits its far side, and one that starts inside a box
        /// hits at distance zero. Unity reports no hit for a collider that contains the origin.
        /// </summary>
        static bool Intersect(Ray ray, Collider c, out float distance)
        {
            distance = 0;
            Vector3 center = c.WorldCenter;
            if (c.IsSphere)
            {
                Vector3 oc = ray.origin - center;
                float r = c.WorldRadius;
                float b = Vector3.Dot(oc, ray.direction);
                float disc = b * b - (oc.sqrMagnitude - r * r);
                if (disc < 0)
                {
                    return false;
                }
                float s = (float)Math.Sqrt(disc);
                distance = -b - s >= 0 ? -b - s : -b + s;
                return distance >= 0;
            }
            Vector3 e = c.WorldExtents;
            float tmin = 0, tmax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { center.x - e.x, center.y - e.y, center.z - e.z };
            float[] hi = { center.x + e.x, center.y + e.y, center.z + e.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax)
                {
                    return false;
                }
            }
            distance = tmin;
            return true;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Colliders())
            {
                if (!c.Live || !InMask(c, layerMask, QueryTriggerInteraction.Collide))
                {
                    continue;
                }
                Vector3 cc = c.WorldCenter;
                if (c.IsSphere)
                {
                    if ((cc - position).magnitude < radius + c.WorldRadius)
                    {
                        list.Add(c);
                    }
                    continue;
                }
                Vector3 e = c.WorldExtents;
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, cc.x - e.x, cc.x + e.x), Mathf.Clamp(position.y, cc.y - e.y, cc.y + e.y), Mathf.Clamp(position.z, cc.z - e.z, cc.z + e.z));
                if ((closest - position).magnitude < radius)
                {
                    list.Add(c);
                }
            }
            return list.ToArray();
        }
    }
}

namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? destination;

        /// <summary>
        /// This stub stores the target and returns true with no path planning. Unity plans a path
        /// over the NavMesh and returns false when the request fails.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        // Walks straight towards the destination at speed, keeping its height.
        internal void Walk(float dt)
        {
            if (!enabled || destination == null)
            {
                return;
            }
            Vector3 p = transform.position;
            Vector3 target = new Vector3(destination.Value.x, p.y, destination.Value.z);
            if ((target - p).sqrMagnitude > 1e-6f)
            {
                // The agent faces the target at once and moves at full speed. Unity turns at
                // angularSpeed and eases in by acceleration.
                transform.rotation = Quaternion.LookRotation(target - p, Vector3.up);
            }
            transform.position = Vector3.MoveTowards(p, target, speed * dt);
        }
    }
}
