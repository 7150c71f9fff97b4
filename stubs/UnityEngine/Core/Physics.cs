// Part of the plain stand-in for Unity: physics (colliders, Raycast, OverlapSphere, LayerMask) and Camera.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    public struct Ray
    {
        Vector3 o, d;
        public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }
        public Vector3 origin { get => o; set => o = value; }
        public Vector3 direction { get => d; set => d = value.normalized; }
        public Vector3 GetPoint(float distance) => o + d * distance;
    }

    public struct RaycastHit
    {
        internal Collider col;
        public Collider collider => col;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Transform transform => col != null ? col.transform : null;
    }

    public struct LayerMask
    {
        int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? Engine.layers[layer] ?? "" : "";
        public static int NameToLayer(string layerName) => Array.IndexOf(Engine.layers, layerName);
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public class Collider : Component
    {
        bool en = true;
        public bool enabled { get => en; set => en = value; }
        internal override bool Enabled => en;
        public bool isTrigger;
        internal virtual bool HasShape => true;
        internal virtual Vector3 LocalCenter => Vector3.zero;
        internal virtual Vector3 LocalSize => Vector3.zero;
        internal virtual float Radius => -1f;
        internal Vector3 Center => transform.position + Vector3.Scale(LocalCenter, transform.lossyScale);
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        /// <summary>
        /// The box here ignores the transform's rotation and is built only from center and lossy
        /// scale; Unity's bounds is the world-space box around the rotated collider.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                float r = Radius;
                return new Bounds(Center, r >= 0f ? Vector3.one * (2f * r) : Vector3.Scale(LocalSize, Abs(transform.lossyScale)));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
        internal override Vector3 LocalCenter => center;
        internal override Vector3 LocalSize => size;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override Vector3 LocalCenter => center;
        internal override float Radius { get { var s = Abs(transform.lossyScale); return radius * Math.Max(s.x, Math.Max(s.y, s.z)); } }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override Vector3 LocalCenter => center;
        /// <summary>
        /// A capsule is treated as a plain box of these sizes by Raycast and OverlapSphere in this
        /// stub, where Unity tests the rounded capsule shape.
        /// </summary>
        internal override Vector3 LocalSize { get { var s = Vector3.one * (2f * radius); s[direction] = Math.Max(height, 2f * radius); return s; } }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
        /// <summary>
        /// A mesh collider acts as the box around its mesh's bounds here, without any triangle
        /// test, where Unity tests the mesh itself.
        /// </summary>
        internal override bool HasShape => sharedMesh != null;
        internal override Vector3 LocalCenter => sharedMesh != null ? sharedMesh.bounds.center : Vector3.zero;
        internal override Vector3 LocalSize => sharedMesh != null ? sharedMesh.bounds.size : Vector3.zero;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
        public static bool queriesHitTriggers { get; set; } = true;

        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(ray.origin, ray.direction, out _, maxDistance, layerMask, queryTriggerInteraction);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Cast(origin, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        static bool Query(Collider c, int mask, QueryTriggerInteraction q)
            => Engine.Usable(c) && c.HasShape && (mask & (1 << c.gameObject.layer)) != 0
               && (!c.isTrigger || q == QueryTriggerInteraction.Collide || q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);

        static bool Cast(Vector3 o, Vector3 d, out RaycastHit hit, float maxDistance, int mask, QueryTriggerInteraction q)
        {
            hit = default;
            d = d.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Engine.colliders)
            {
                if (!Query(c, mask, q) || !Hit(c, o, d, out float t, out Vector3 n) || t > best) continue;
                best = t; found = true;
                hit = new RaycastHit { col = c, distance = t, point = o + d * t, normal = n };
            }
            return found;
        }
        static bool Hit(Collider c, Vector3 o, Vector3 d, out float t, out Vector3 n)
        {
            t = 0f; n = Vector3.zero;
            float r = c.Radius;
            if (r >= 0f)
            {
                var ctr = c.Center;
                var oc = o - ctr;
                float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r;
                if (cc < 0f) return false;
                float disc = b * b - cc;
                if (disc < 0f) return false;
                t = -b - (float)Math.Sqrt(disc);
                if (t < 0f) return false;
                n = (o + d * t - ctr).normalized;
                return true;
            }
            var bb = c.bounds;
            Vector3 mn = bb.min, mx = bb.max;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < mn[i] || o[i] > mx[i]) return false; continue; }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0f) return false;
            t = tmin;
            var nv = Vector3.zero; nv[axis] = d[axis] > 0f ? -1f : 1f; n = nv;
            return true;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var r = new List<Collider>();
            foreach (var c in Engine.colliders)
            {
                if (!Query(c, layerMask, queryTriggerInteraction)) continue;
                float cr = c.Radius;
                if (cr >= 0f ? (c.Center - position).sqrMagnitude <= (cr + radius) * (cr + radius) : SqrDist(c.bounds, position) <= radius * radius) r.Add(c);
            }
            return r.ToArray();
        }
        static float SqrDist(Bounds b, Vector3 p)
        {
            Vector3 mn = b.min, mx = b.max;
            float s = 0f;
            for (int i = 0; i < 3; i++) { float v = p[i] < mn[i] ? mn[i] - p[i] : p[i] > mx[i] ? p[i] - mx[i] : 0f; s += v * v; }
            return s;
        }
        internal static bool Overlap(Collider a, Bounds ab, Collider b, Bounds bb)
        {
            float ra = a.Radius, rb = b.Radius;
            if (ra >= 0f && rb >= 0f) return (ab.center - bb.center).sqrMagnitude < (ra + rb) * (ra + rb);
            if (ra >= 0f) return SqrDist(bb, ab.center) < ra * ra;
            if (rb >= 0f) return SqrDist(ab, bb.center) < rb * rb;
            Vector3 amn = ab.min, amx = ab.max, bmn = bb.min, bmx = bb.max;
            for (int i = 0; i < 3; i++) if (amn[i] >= bmx[i] || bmn[i] >= amx[i]) return false;
            return true;
        }
    }

    public sealed class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
        public int cullingMask = -1;
        public Color backgroundColor;
        /// <summary>
        /// Read-only here and always taken from the screen size; in Unity aspect can also be set.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>
        /// When no usable camera is tagged MainCamera, this stub falls back to the first enabled
        /// camera in an active object; Unity's Camera.main gives null in that case.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in Engine.cameras)
                {
                    if (c.destroyed || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                    if (c.gameObject.tag == "MainCamera") return c;
                    first ??= c;
                }
                return first;
            }
        }

        float Half => orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360.0);
        Vector3 Dir(Vector3 screen)
        {
            var t = transform;
            float h = Screen.height * 0.5f, nx = (screen.x - Screen.width * 0.5f) / h * Half, ny = (screen.y - h) / h * Half;
            return orthographic ? t.right * nx + t.up * ny : t.forward + t.right * nx + t.up * ny;
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
            => orthographic ? transform.position + Dir(position) + transform.forward * position.z : transform.position + Dir(position) * position.z;
        public Ray ScreenPointToRay(Vector3 pos)
            => orthographic ? new Ray(transform.position + Dir(pos) + transform.forward * nearClipPlane, transform.forward)
                            : new Ray(transform.position + Dir(pos) * nearClipPlane, Dir(pos));
        public Ray ViewportPointToRay(Vector3 pos) => ScreenPointToRay(ViewportToScreenPoint(pos));
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var t = transform;
            var d = position - t.position;
            float x = Vector3.Dot(d, t.right), y = Vector3.Dot(d, t.up), z = Vector3.Dot(d, t.forward);
            float s = orthographic ? Half : z * Half, h = Screen.height * 0.5f;
            return new Vector3(Screen.width * 0.5f + x / s * h, h + y / s * h, z);
        }
        public Vector3 WorldToViewportPoint(Vector3 position) => ScreenToViewportPoint(WorldToScreenPoint(position));
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 p) => new Vector3(p.x * Screen.width, p.y * Screen.height, p.z);
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(ViewportToScreenPoint(p));
    }
}
