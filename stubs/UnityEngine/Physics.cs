// Stand-in for the Unity engine's physics, plain: bodies move by velocity (gravity where useGravity, linear
// drag) and turn by angular velocity; sphere and box colliders; triggers raise enter and exit, solids raise
// OnCollisionEnter; a body meeting a static or kinematic solid bounces off it; a struck body takes the
// striker's velocity along the contact normal and tips over about the horizontal axis across it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }

        /// <summary>
        /// Distance along the ray to the surface, or -1 when missed.
        /// </summary>
        internal abstract float RayDistance(Ray i_Ray, out Vector3 o_Normal);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal float WorldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal override float RayDistance(Ray i_Ray, out Vector3 o_Normal)
        {
            o_Normal = Vector3.zero;
            Vector3 oc = i_Ray.origin - WorldCenter;
            float b = Vector3.Dot(oc, i_Ray.direction);
            float c = oc.sqrMagnitude - WorldRadius * WorldRadius;
            float disc = b * b - c;
            if (disc < 0f || c < 0f)
            {
                return -1f;
            }
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f)
            {
                return -1f;
            }
            o_Normal = (i_Ray.GetPoint(t) - WorldCenter).normalized;
            return t;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal Vector3 HalfExtents
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            }
        }

        internal Vector3 ClosestPoint(Vector3 i_Point)
        {
            Quaternion rotation = transform.rotation;
            Vector3 local = Quaternion.Inverse(rotation) * (i_Point - WorldCenter);
            Vector3 h = HalfExtents;
            local = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
            return WorldCenter + rotation * local;
        }

        /// <summary>
        /// The world axis-aligned box around this box.
        /// </summary>
        internal void Bounds(out Vector3 o_Min, out Vector3 o_Max)
        {
            Quaternion rotation = transform.rotation;
            Vector3 h = HalfExtents;
            Vector3 extent = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                Vector3 unit = Vector3.zero;
                unit[axis] = h[axis];
                Vector3 world = rotation * unit;
                extent += new Vector3(Math.Abs(world.x), Math.Abs(world.y), Math.Abs(world.z));
            }
            o_Min = WorldCenter - extent;
            o_Max = WorldCenter + extent;
        }

        internal override float RayDistance(Ray i_Ray, out Vector3 o_Normal)
        {
            o_Normal = Vector3.zero;
            Quaternion inverse = Quaternion.Inverse(transform.rotation);
            Vector3 origin = inverse * (i_Ray.origin - WorldCenter);
            Vector3 direction = inverse * i_Ray.direction;
            Vector3 h = HalfExtents;
            float near = float.NegativeInfinity;
            float far = float.PositiveInfinity;
            int nearAxis = 0;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(direction[axis]) < 1e-8f)
                {
                    if (Math.Abs(origin[axis]) > h[axis])
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (-h[axis] - origin[axis]) / direction[axis];
                float t2 = (h[axis] - origin[axis]) / direction[axis];
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > near)
                {
                    near = t1;
                    nearAxis = axis;
                }
                far = Math.Min(far, t2);
            }
            if (near > far || near < 0f)
            {
                return -1f;
            }
            Vector3 normal = Vector3.zero;
            normal[nearAxis] = direction[nearAxis] > 0 ? -1f : 1f;
            o_Normal = transform.rotation * normal;
            return near;
        }
    }

    /// <summary>
    /// This stub carries only point, normal, distance and collider, while Unity's RaycastHit also
    /// exposes members such as transform and rigidbody.
    /// </summary>
    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    /// <summary>
    /// This stub holds only collider and relativeVelocity, without Unity's contacts or gameObject.
    /// </summary>
    public class Collision
    {
        public Collider collider;
        public Vector3 relativeVelocity;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        public const int DefaultRaycastLayers = -5;

        private const float k_Restitution = 0.5f;
        private const float k_RestingSpeed = 1f;
        private const float k_TipRate = 3f;

        private static readonly HashSet<long> s_Contacts = new HashSet<long>();
        private static readonly HashSet<int> s_IgnoredLayers = new HashSet<int>();

        /// <summary>
        /// The project's collision matrix: colliders on the two layers pass through each other.
        /// </summary>
        public static void IgnoreLayerCollision(int i_Layer1, int i_Layer2, bool i_Ignore = true)
        {
            int key = Math.Min(i_Layer1, i_Layer2) * 32 + Math.Max(i_Layer1, i_Layer2);
            if (i_Ignore)
            {
                s_IgnoredLayers.Add(key);
            }
            else
            {
                s_IgnoredLayers.Remove(key);
            }
        }

        public static bool GetIgnoreLayerCollision(int i_Layer1, int i_Layer2)
        {
            return s_IgnoredLayers.Contains(Math.Min(i_Layer1, i_Layer2) * 32 + Math.Max(i_Layer1, i_Layer2));
        }

        public static bool Raycast(Ray i_Ray, out RaycastHit o_Hit, float i_MaxDistance = float.PositiveInfinity, int i_LayerMask = DefaultRaycastLayers)
        {
            o_Hit = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider collider in activeColliders())
            {
                if ((i_LayerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 normal;
                float distance = collider.RayDistance(i_Ray, out normal);
                if (distance >= 0f && distance <= i_MaxDistance && distance < best)
                {
                    best = distance;
                    o_Hit = new RaycastHit { point = i_Ray.GetPoint(distance), normal = normal, distance = distance, collider = collider };
                }
            }
            return best < float.PositiveInfinity;
        }

        private static List<Collider> activeColliders()
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider.enabled)
                {
                    result.Add(collider);
                }
            }
            return result;
        }

        private static bool isDynamic(Rigidbody i_Body) { return i_Body != null && !i_Body.isKinematic; }

        /// <summary>
        /// One fixed step: move the bodies, then find the overlaps and answer them.
        /// </summary>
        public static void Simulate(float i_Step)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.isKinematic)
                {
                    continue;
                }
                if (body.useGravity)
                {
                    body.velocity += gravity * i_Step;
                }
                body.velocity *= 1f / (1f + body.drag * i_Step);
                body.transform.position += body.velocity * i_Step;
                if (body.angularVelocity.sqrMagnitude > 1e-8f)
                {
                    float degrees = body.angularVelocity.magnitude * Mathf.Rad2Deg * i_Step;
                    body.transform.rotation = Quaternion.AngleAxis(degrees, body.angularVelocity) * body.transform.rotation;
                    body.angularVelocity *= 1f / (1f + body.angularDrag * i_Step);
                    // Once a body has tipped 90 degrees or more, its spin is set to zero; Unity's
                    // physics has no such rule.
                    if (Vector3.Angle(body.transform.up, Vector3.up) >= 90f)
                    {
                        body.angularVelocity = Vector3.zero;
                    }
                }
            }

            List<Collider> colliders = activeColliders();
            HashSet<long> current = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> exits = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    Rigidbody bodyA = a.attachedRigidbody;
                    Rigidbody bodyB = b.attachedRigidbody;
                    if ((bodyA == null && bodyB == null) || (bodyA != null && bodyA == bodyB) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer))
                    {
                        continue;
                    }
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && !isDynamic(bodyA) && !isDynamic(bodyB))
                    {
                        continue;
                    }
                    long key = ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
                    Vector3 normal;
                    float depth;
                    if (!overlap(a, b, out normal, out depth))
                    {
                        // Only trigger pairs record exits. Solid pairs get no OnCollisionExit and
                        // no pair gets a Stay message, though Unity sends OnCollisionExit,
                        // OnCollisionStay and OnTriggerStay.
                        if (s_Contacts.Contains(key) && trigger)
                        {
                            exits.Add(new KeyValuePair<Collider, Collider>(a, b));
                        }
                        continue;
                    }
                    current.Add(key);
                    bool isNew = !s_Contacts.Contains(key);
                    if (trigger)
                    {
                        if (isNew)
                        {
                            sendToObject(a.gameObject, "OnTriggerEnter", b);
                            sendToObject(b.gameObject, "OnTriggerEnter", a);
                        }
                        continue;
                    }
                    Vector3 relative = (bodyA != null ? bodyA.velocity : Vector3.zero) - (bodyB != null ? bodyB.velocity : Vector3.zero);
                    respond(bodyA, bodyB, normal, depth);
                    if (isNew)
                    {
                        sendToObject(a.gameObject, "OnCollisionEnter", new Collision { collider = b, relativeVelocity = relative });
                        sendToObject(b.gameObject, "OnCollisionEnter", new Collision { collider = a, relativeVelocity = -relative });
                    }
                }
            }
            foreach (KeyValuePair<Collider, Collider> pair in exits)
            {
                sendToObject(pair.Key.gameObject, "OnTriggerExit", pair.Value);
                sendToObject(pair.Value.gameObject, "OnTriggerExit", pair.Key);
            }
            s_Contacts.Clear();
            s_Contacts.UnionWith(current);
        }

        /// <summary>
        /// Only the collider's own GameObject gets the message, whereas Unity also sends collision
        /// messages to the attached Rigidbody's GameObject when the collider sits on a child.
        /// </summary>
        private static void sendToObject(GameObject i_GameObject, string i_Message, object i_Arg)
        {
            if (!i_GameObject.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in i_GameObject.GetComponents<MonoBehaviour>())
            {
                Engine.Send(behaviour, i_Message, i_Arg);
            }
        }

        /// <summary>
        /// i_Normal points from b to a.
        /// </summary>
        private static void respond(Rigidbody a, Rigidbody b, Vector3 i_Normal, float i_Depth)
        {
            if (isDynamic(a) && isDynamic(b))
            {
                Vector3 n = -i_Normal;
                bool aStrikes = Vector3.Dot(a.velocity - b.velocity, n) > 0f;
                Rigidbody striker = aStrikes ? a : b;
                Rigidbody struck = aStrikes ? b : a;
                Vector3 towards = aStrikes ? n : i_Normal;
                float speed = Vector3.Dot(striker.velocity, towards);
                struck.transform.position += towards * i_Depth;
                if (speed <= 0f)
                {
                    return;
                }
                // Mass only sets how much speed the striker keeps, and the struck body always
                // gains the striker's full speed along the normal. Unlike in Unity, momentum is
                // kept only when the two masses are equal.
                float kept = Math.Max(0f, (striker.mass - struck.mass) / (striker.mass + struck.mass));
                striker.velocity -= towards * (speed * (1f - kept));
                struck.velocity += towards * speed;
                Vector3 axis = Vector3.Cross(Vector3.up, towards);
                if (axis.sqrMagnitude > 1e-6f)
                {
                    // This fixed tipping spin about the horizontal axis across the normal is the
                    // stub's own rule, whereas Unity derives spin from where and how the contact
                    // acts.
                    struck.angularVelocity = axis.normalized * Math.Max(speed, 1f) * k_TipRate;
                }
                return;
            }
            Rigidbody moving = isDynamic(a) ? a : b;
            Vector3 away = isDynamic(a) ? i_Normal : -i_Normal;
            moving.transform.position += away * i_Depth;
            float into = Vector3.Dot(moving.velocity, away);
            if (into < 0f)
            {
                // A fixed bounciness of k_Restitution applies above k_RestingSpeed and there is no
                // friction, whereas Unity takes bounciness and friction from the colliders' physic
                // materials.
                float bounce = -into > k_RestingSpeed ? k_Restitution : 0f;
                moving.velocity -= away * into * (1f + bounce);
            }
        }

        private static bool overlap(Collider a, Collider b, out Vector3 o_Normal, out float o_Depth)
        {
            SphereCollider sa = a as SphereCollider;
            SphereCollider sb = b as SphereCollider;
            if (sa != null && sb != null)
            {
                Vector3 d = sa.WorldCenter - sb.WorldCenter;
                float distance = d.magnitude;
                o_Depth = sa.WorldRadius + sb.WorldRadius - distance;
                o_Normal = distance > 1e-6f ? d / distance : Vector3.up;
                return o_Depth > 0f;
            }
            if (sa != null || sb != null)
            {
                SphereCollider sphere = sa ?? sb;
                BoxCollider box = (BoxCollider)(sa != null ? b : a);
                Vector3 c = sphere.WorldCenter;
                Vector3 p = box.ClosestPoint(c);
                Vector3 d = c - p;
                float distance = d.magnitude;
                if (distance > 1e-6f)
                {
                    o_Depth = sphere.WorldRadius - distance;
                    o_Normal = d / distance;
                }
                else
                {
                    o_Depth = sphere.WorldRadius;
                    o_Normal = (c - box.WorldCenter).sqrMagnitude > 1e-8f ? (c - box.WorldCenter).normalized : Vector3.up;
                }
                if (sa == null)
                {
                    o_Normal = -o_Normal;
                }
                return o_Depth > 0f;
            }
            // Two boxes are tested by their world axis-aligned bounds, so rotated boxes can report
            // overlaps that Unity's exact box test would not.
            Vector3 minA, maxA, minB, maxB;
            ((BoxCollider)a).Bounds(out minA, out maxA);
            ((BoxCollider)b).Bounds(out minB, out maxB);
            o_Depth = float.PositiveInfinity;
            o_Normal = Vector3.up;
            for (int axis = 0; axis < 3; axis++)
            {
                float overlapAxis = Math.Min(maxA[axis], maxB[axis]) - Math.Max(minA[axis], minB[axis]);
                if (overlapAxis <= 0f)
                {
                    return false;
                }
                if (overlapAxis < o_Depth)
                {
                    o_Depth = overlapAxis;
                    Vector3 n = Vector3.zero;
                    n[axis] = (minA[axis] + maxA[axis]) > (minB[axis] + maxB[axis]) ? 1f : -1f;
                    o_Normal = n;
                }
            }
            return true;
        }
    }
}
