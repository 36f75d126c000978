// Stand-in for Unity's physics: every collider is an axis-aligned box around its object; triggers,
// Raycast and OverlapSphere work on those boxes, and a falling body drops to the ground. As in Unity,
// two boxes send trigger messages only when one is a trigger and one has a Rigidbody (its own or a
// parent's).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 Center => transform.position + center;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        float fallSpeed;

        void Update()
        {
            if (isKinematic || !useGravity) return;
            Vector3 p = transform.position;
            fallSpeed += 9.81f * Time.deltaTime;
            p.y = MathF.Max(0, p.y - fallSpeed * Time.deltaTime);
            transform.position = p;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();
        static readonly Dictionary<BoxCollider, Vector3> last = new Dictionary<BoxCollider, Vector3>();

        static List<BoxCollider> Boxes()
        {
            var boxes = new List<BoxCollider>();
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is BoxCollider box && box.enabled && box.Alive) boxes.Add(box);
            return boxes;
        }

        /// <summary>
        /// Sends OnTriggerEnter to both objects of each pair that starts to overlap, one of them a
        /// trigger. The path each box moved since the last frame counts, so nothing passes through.
        /// </summary>
        internal static void Triggers()
        {
            List<BoxCollider> boxes = Boxes();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (!a.isTrigger && !b.isTrigger || !HasBody(a.transform) && !HasBody(b.transform)) continue;
                    Vector3 from = Last(a) - Last(b), to = a.Center - b.Center;
                    if (Segment(from, to - from, (a.size + b.size) / 2, out _) <= 1) now.Add((a, b));
                }
            foreach (var (a, b) in now)
            {
                if (touching.Contains((a, b)) || !a.Alive || !b.Alive || a.gameObject.pendingDestroy || b.gameObject.pendingDestroy
                    || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
                a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
                b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
            }
            touching = now;
            last.Clear();
            foreach (BoxCollider box in boxes) last[box] = box.Center;
        }

        static bool HasBody(Transform t) => t != null && (t.gameObject.GetComponent<Rigidbody>() != null || HasBody(t.parent));

        static Vector3 Last(BoxCollider box) => last.TryGetValue(box, out Vector3 p) ? p : box.Center;

        // The first fraction of the way along from origin + direction * t, t from 0, that lies in the
        // box of these half sizes around zero; past 1 when the path misses it.
        static float Segment(Vector3 origin, Vector3 direction, Vector3 half, out bool inside)
        {
            float enter = 0, exit = float.MaxValue;
            inside = true;
            for (int k = 0; k < 3; k++)
            {
                float o = origin[k], d = direction[k], h = half[k];
                if (o < -h || o > h) inside = false;
                if (MathF.Abs(d) < 1e-7f)
                {
                    if (o < -h || o > h) return float.MaxValue;
                    continue;
                }
                float t1 = (-h - o) / d, t2 = (h - o) / d;
                enter = MathF.Max(enter, MathF.Min(t1, t2));
                exit = MathF.Min(exit, MathF.Max(t1, t2));
            }
            return enter <= exit ? enter : float.MaxValue;
        }

        /// <summary>The nearest box the ray enters; a box that holds the origin is not entered.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            Vector3 dir = direction.normalized;
            foreach (BoxCollider box in Boxes())
            {
                float t = Segment(origin - box.Center, dir, box.size / 2, out bool inside);
                if (!inside && t <= best)
                {
                    best = t;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Boxes().FindAll(box =>
            {
                Vector3 d = position - box.Center, half = box.size / 2;
                for (int k = 0; k < 3; k++) d[k] = MathF.Max(0, MathF.Abs(d[k]) - half[k]);
                return d.magnitude <= radius;
            }).ToArray();
        }
    }
}
