// Stand-in for the Unity engine: plain physics. Bodies move by velocity (no gravity, no response);
// a new overlap of box colliders sends OnTriggerEnter or OnCollisionEnter; rays hit boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// These are data records read by Physics.Step, which first moves non-kinematic bodies and then
    /// tests every pair of active, enabled box colliders for overlap.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 position { get => transform.position; set => transform.position = value; }
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public bool enabled = true;
        public Rigidbody attachedRigidbody
        {
            get { for (var t = transform; t != null; t = t.parent) { var r = t.GetComponent<Rigidbody>(); if (r) return r; } return null; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal Vector3 Min => transform.TransformPoint(center) - Half;
        internal Vector3 Max => transform.TransformPoint(center) + Half;
        Vector3 Half { get { var s = Vector3.Scale(size, transform.lossyScale) / 2; return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }
    }

    public struct ContactPoint { public Vector3 point { get; internal set; } public Vector3 normal { get; internal set; } }

    public class Collision
    {
        public ContactPoint[] contacts { get; internal set; }
        public Vector3 relativeVelocity { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
    }

    public static class LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask() { names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI"; }
        /// <summary>Host call: names one of the project's own layers, as its settings do.</summary>
        public static void SetName(int layer, string name) => names[layer] = name;
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public static class Physics
    {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
            if (ignore) ignored.Add(key); else ignored.Remove(key);
        }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignored.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        static List<BoxCollider> Boxes()
        {
            var l = new List<BoxCollider>();
            foreach (var go in Loop.objects)
                if (go.activeInHierarchy) foreach (var c in go.comps) if (c is BoxCollider b && b.enabled && !b.destroyed) l.Add(b);
            return l;
        }

        internal static void Reset() => touching.Clear();

        internal static void Step(float dt)
        {
            foreach (var go in Loop.objects.ToArray())
                if (go.activeInHierarchy && go.GetComponent<Rigidbody>() is Rigidbody r && !r.isKinematic && r.velocity != Vector3.zero)
                    r.position += r.velocity * dt;

            var boxes = Boxes();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    var ra = a.attachedRigidbody; var rb = b.attachedRigidbody;
                    // A rigidbody on either side is enough for the pair to report, even a
                    // kinematic one against a static collider, where Unity sends no collision
                    // message.
                    if (ra == null && rb == null || ra == rb && ra != null) continue;
                    if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
                    Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
                    if (!(amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z)) continue;
                    now.Add((a, b));
                    // A pair that stays overlapping sends nothing more; there is no Stay or Exit
                    // message as in Unity.
                    if (touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.SendMessage("OnTriggerEnter", b);
                        b.gameObject.SendMessage("OnTriggerEnter", a);
                    }
                    else
                    {
                        var point = (Max(amin, bmin) + Min(amax, bmax)) / 2;
                        var rel = (ra ? ra.velocity : Vector3.zero) - (rb ? rb.velocity : Vector3.zero);
                        a.gameObject.SendMessage("OnCollisionEnter", Hit(b, point, rel));
                        b.gameObject.SendMessage("OnCollisionEnter", Hit(a, point, -rel));
                    }
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>
        /// The contact normal is always up, unlike Unity, which reports the surface normal at the
        /// contact.
        /// </summary>
        static Collision Hit(Collider other, Vector3 point, Vector3 rel) =>
            new Collision { collider = other, relativeVelocity = rel, contacts = new[] { new ContactPoint { point = point, normal = Vector3.up } } };
        static Vector3 Max(Vector3 a, Vector3 b) => new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
        static Vector3 Min(Vector3 a, Vector3 b) => new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));

        /// <summary>The nearest box the ray enters within maxDistance; boxes holding the origin are passed over.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = default;
            float best = maxDistance;
            bool found = false;
            var d = direction.normalized;
            // Every active box is tested, including those on the Ignore Raycast layer, which
            // Unity's default layer mask leaves out.
            foreach (var box in Boxes())
            {
                Vector3 min = box.Min, max = box.Max;
                float tmin = 0, tmax = float.PositiveInfinity; int axis = -1;
                bool miss = false;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    float o = origin[k], v = d[k], lo = min[k], hi = max[k];
                    if (Math.Abs(v) < 1e-8f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tmin) { tmin = t1; axis = k; }
                    tmax = Math.Min(tmax, t2);
                    miss = tmin > tmax;
                }
                if (miss || axis < 0 || tmin > best) continue;
                var n = Vector3.zero;
                n[axis] = -Math.Sign(d[axis]);
                best = tmin; found = true;
                hitInfo = new RaycastHit { point = origin + d * tmin, normal = n, distance = tmin, collider = box };
            }
            return found;
        }
    }
}
