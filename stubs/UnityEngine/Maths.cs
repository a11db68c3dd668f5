// Stand-in for the game engine's maths and transforms (UnityEngine): Vector3, Mathf, Color,
// Random and the Transform hierarchy, in the engine's left-handed axes (y up, z forward).
using System;
using System.Collections.Generic;
using System.Globalization;
using Q = System.Numerics.Quaternion;
using N = System.Numerics.Vector3;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
        public static Vector3 back { get { return new Vector3(0, 0, -1); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator *(float d, Vector3 a) { return a * d; }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
        public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
        public override bool Equals(object o) { return o is Vector3 v && this == v; }
        public override int GetHashCode() { return (x, y, z).GetHashCode(); }

        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public float magnitude { get { return (float)Math.Sqrt(sqrMagnitude); } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
        public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
        }

        internal N N { get { return new N(x, y, z); } }
        internal static Vector3 From(N v) { return new Vector3(v.X, v.Y, v.Z); }
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static float Floor(float f) { return (float)Math.Floor(f); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Round(float f) { return (float)Math.Round(f); }
        public static float Clamp01(float value) { return Math.Clamp(value, 0f, 1f); }
        public static float MoveTowards(float current, float target, float maxDelta)
        {
            if (Math.Abs(target - current) <= maxDelta) return target;
            return current + Math.Sign(target - current) * maxDelta;
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color yellow { get { return new Color(1, 0.92f, 0.016f); } }
        public static Color white { get { return new Color(1, 1, 1); } }
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
        }
    }

    public static class Random
    {
        static System.Random source = new System.Random();
        public static void InitState(int seed) { source = new System.Random(seed); }
        /// <summary>max is exclusive.</summary>
        public static int Range(int min, int max) { return max <= min ? min : source.Next(min, max); }
        /// <summary>max is inclusive.</summary>
        public static float Range(float min, float max) { return min + (max - min) * (float)source.NextDouble(); }
        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1);
                return v;
            }
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public class Transform : Component
    {
        internal Vector3 localPos, localScl = Vector3.one;
        internal Q localRot = Q.Identity;
        Transform up;
        internal List<Transform> children = new List<Transform>();

        Q WorldRot { get { return up == null ? localRot : up.WorldRot * localRot; } }
        internal Vector3 lossyScale { get { return up == null ? localScl : Vector3.Scale(up.lossyScale, localScl); } }
        internal Vector3 TransformPoint(Vector3 local) { return position + Vector3.From(N.Transform(Vector3.Scale(lossyScale, local).N, WorldRot)); }
        Vector3 InversePoint(Vector3 world)
        {
            Vector3 v = Vector3.From(N.Transform((world - position).N, Q.Inverse(WorldRot)));
            Vector3 s = lossyScale;
            return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
        }

        public Transform parent { get { return up; } set { SetParent(value, true); } }
        public Transform root { get { return up == null ? this : up.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Q rot = WorldRot;
            up?.children.Remove(this);
            up = p;
            up?.children.Add(this);
            // With worldPositionStays set, only the world position and rotation are kept here,
            // while Unity also adjusts localScale to keep the world scale.
            if (!worldPositionStays) return;
            position = pos;
            localRot = up == null ? rot : Q.Inverse(up.WorldRot) * rot;
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 position
        {
            get { return up == null ? localPos : up.TransformPoint(localPos); }
            set { localPos = up == null ? value : up.InversePoint(value); }
        }
        public Vector3 localEulerAngles { get { return Euler(localRot); } set { localRot = Rotation(value); } }
        public Vector3 forward
        {
            get { return Vector3.From(N.Transform(N.UnitZ, WorldRot)); }
            set { LookAt(position + value); }
        }

        public void Translate(Vector3 translation) { position += Vector3.From(N.Transform(translation.N, WorldRot)); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { localRot = localRot * Rotation(new Vector3(xAngle, yAngle, zAngle)); }
        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude < 1e-10f) return;
            float pitch = (float)(Math.Atan2(-d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
            float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
            Q world = Rotation(new Vector3(pitch, yaw, 0));
            localRot = up == null ? world : Q.Inverse(up.WorldRot) * world;
        }

        /// <summary>The engine's Euler order: z first, then x, then y.</summary>
        static Q Rotation(Vector3 e)
        {
            const float rad = (float)(Math.PI / 180);
            return Q.CreateFromAxisAngle(N.UnitY, e.y * rad) * Q.CreateFromAxisAngle(N.UnitX, e.x * rad) * Q.CreateFromAxisAngle(N.UnitZ, e.z * rad);
        }
        static Vector3 Euler(Q q)
        {
            N f = N.Transform(N.UnitZ, q), r = N.Transform(N.UnitX, q), u = N.Transform(N.UnitY, q);
            Func<double, float> deg = a => (float)((a * 180 / Math.PI + 360) % 360);
            return new Vector3(deg(Math.Asin(Math.Clamp(-f.Y, -1, 1))), deg(Math.Atan2(f.X, f.Z)), deg(Math.Atan2(r.Y, u.Y)));
        }
    }
}
