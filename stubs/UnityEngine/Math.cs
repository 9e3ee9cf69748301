// Stands in for Unity's math value types: Mathf, Vector2, Vector3, Quaternion, Color, Color32, Bounds, Ray.
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public const float Rad2Deg = 180f / PI;

        public static float Sin (float f) { return (float)Math.Sin (f); }
        public static float Cos (float f) { return (float)Math.Cos (f); }
        public static float Asin (float f) { return (float)Math.Asin (f); }
        public static float Acos (float f) { return (float)Math.Acos (f); }
        public static float Atan2 (float y, float x) { return (float)Math.Atan2 (y, x); }
        public static float Sqrt (float f) { return (float)Math.Sqrt (f); }
        public static float Abs (float f) { return Math.Abs (f); }
        public static float Min (float a, float b) { return a < b ? a : b; }
        public static int Min (int a, int b) { return a < b ? a : b; }
        public static float Max (float a, float b) { return a > b ? a : b; }
        public static int Max (int a, int b) { return a > b ? a : b; }
        public static float Pow (float f, float p) { return (float)Math.Pow (f, p); }
        public static float Floor (float f) { return (float)Math.Floor (f); }
        public static int CeilToInt (float f) { return (int)Math.Ceiling (f); }
        public static int FloorToInt (float f) { return (int)Math.Floor (f); }
        public static float Sign (float f) { return f >= 0f ? 1f : -1f; }
        public static float Clamp (float value, float min, float max) { return value < min ? min : value > max ? max : value; }
        public static int Clamp (int value, int min, int max) { return value < min ? min : value > max ? max : value; }
        public static float Clamp01 (float value) { return Clamp (value, 0f, 1f); }
        public static float Lerp (float a, float b, float t) { return a + (b - a) * Clamp01 (t); }
        public static float Repeat (float t, float length) { return Clamp (t - Floor (t / length) * length, 0f, length); }
        public static float MoveTowards (float current, float target, float maxDelta)
        {
            if (Abs (target - current) <= maxDelta) return target;
            return current + Sign (target - current) * maxDelta;
        }
        public static float DeltaAngle (float current, float target)
        {
            float delta = Repeat (target - current, 360f);
            if (delta > 180f) delta -= 360f;
            return delta;
        }
        public static float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime)
        {
            return SmoothDamp (current, target, ref currentVelocity, smoothTime, float.PositiveInfinity, Time.deltaTime);
        }
        public static float SmoothDamp (float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            smoothTime = Max (0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float x = omega * deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float originalTo = target;
            float maxChange = maxSpeed * smoothTime;
            change = Clamp (change, -maxChange, maxChange);
            target = current - change;
            float temp = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if (originalTo - current > 0f == output > originalTo) {
                output = originalTo;
                currentVelocity = (output - originalTo) / deltaTime;
            }
            return output;
        }
        public static float SmoothDampAngle (float current, float target, ref float currentVelocity, float smoothTime)
        {
            target = current + DeltaAngle (current, target);
            return SmoothDamp (current, target, ref currentVelocity, smoothTime);
        }
    }

    [Serializable]
    public struct Vector2 : IEquatable<Vector2>
    {
        public float x;
        public float y;
        public Vector2 (float x, float y) { this.x = x; this.y = y; }
        public static Vector2 Lerp (Vector2 a, Vector2 b, float t) { t = Mathf.Clamp01 (t); return new Vector2 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }
        public static Vector2 LerpUnclamped (Vector2 a, Vector2 b, float t) { return new Vector2 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t); }
        public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
        public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
        public static Vector2 operator * (Vector2 a, float d) { return new Vector2 (a.x * d, a.y * d); }
        public static bool operator == (Vector2 a, Vector2 b) { Vector2 d = a - b; return d.x * d.x + d.y * d.y < 9.99999944E-11f; }
        public static bool operator != (Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0f); }
        public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
        public bool Equals (Vector2 other) { return x.Equals (other.x) && y.Equals (other.y); }
        public override bool Equals (object other) { return other is Vector2 && Equals ((Vector2)other); }
        public override int GetHashCode () { return HashCode.Combine (x, y); }
        public override string ToString () { return string.Format ("({0:F1}, {1:F1})", x, y); }
    }

    [Serializable]
    public struct Vector3 : IEquatable<Vector3>
    {
        public float x;
        public float y;
        public float z;
        public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3 (1f, 1f, 1f); } }
        public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }
        public static Vector3 right { get { return new Vector3 (1f, 0f, 0f); } }
        public static Vector3 forward { get { return new Vector3 (0f, 0f, 1f); } }
        public static Vector3 back { get { return new Vector3 (0f, 0f, -1f); } }
        public float magnitude { get { return Mathf.Sqrt (x * x + y * y + z * z); } }
        public float sqrMagnitude { get { return x * x + y * y + z * z; } }
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }
        public static Vector3 Lerp (Vector3 a, Vector3 b, float t) { return LerpUnclamped (a, b, Mathf.Clamp01 (t)); }
        public static Vector3 LerpUnclamped (Vector3 a, Vector3 b, float t) { return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
        public static Vector3 Scale (Vector3 a, Vector3 b) { return new Vector3 (a.x * b.x, a.y * b.y, a.z * b.z); }
        public static float Dot (Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator * (float d, Vector3 a) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }
        public static bool operator == (Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 9.99999944E-11f; }
        public static bool operator != (Vector3 a, Vector3 b) { return !(a == b); }
        public bool Equals (Vector3 other) { return x.Equals (other.x) && y.Equals (other.y) && z.Equals (other.z); }
        public override bool Equals (object other) { return other is Vector3 && Equals ((Vector3)other); }
        public override int GetHashCode () { return HashCode.Combine (x, y, z); }
        public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
    }

    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public float x;
        public float y;
        public float z;
        public float w;
        public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

        public static Quaternion AngleAxis (float angle, Vector3 axis)
        {
            axis = axis.normalized;
            float half = angle * Mathf.Deg2Rad * 0.5f;
            float s = Mathf.Sin (half);
            return new Quaternion (axis.x * s, axis.y * s, axis.z * s, Mathf.Cos (half));
        }

        // Unity's order: z, then x, then y.
        public static Quaternion Euler (float x, float y, float z)
        {
            return AngleAxis (y, Vector3.up) * AngleAxis (x, Vector3.right) * AngleAxis (z, Vector3.forward);
        }
        public static Quaternion Euler (Vector3 euler) { return Euler (euler.x, euler.y, euler.z); }

        public Vector3 eulerAngles {
            get {
                float sx = 2f * (w * x - y * z);
                float ax = Math.Abs (sx) >= 0.99999f ? Mathf.Sign (sx) * 90f : Mathf.Asin (sx) * Mathf.Rad2Deg;
                float ay, az;
                if (Math.Abs (sx) >= 0.99999f) {
                    ay = Mathf.Atan2 (2f * (x * z - w * y) * -1f, 1f - 2f * (y * y + z * z)) * Mathf.Rad2Deg;
                    az = 0f;
                } else {
                    ay = Mathf.Atan2 (2f * (w * y + x * z), 1f - 2f * (x * x + y * y)) * Mathf.Rad2Deg;
                    az = Mathf.Atan2 (2f * (w * z + x * y), 1f - 2f * (x * x + z * z)) * Mathf.Rad2Deg;
                }
                return new Vector3 (Wrap (ax), Wrap (ay), Wrap (az));
            }
            set { this = Euler (value); }
        }

        static float Wrap (float angle)
        {
            angle %= 360f;
            if (angle < 0f) angle += 360f;
            if (angle >= 359.9999f) angle = 0f;
            return angle;
        }

        public static Quaternion Inverse (Quaternion q) { return new Quaternion (-q.x, -q.y, -q.z, q.w); }
        public static float Dot (Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }
        public static float Angle (Quaternion a, Quaternion b)
        {
            float dot = Mathf.Min (Mathf.Abs (Dot (a, b)), 1f);
            return dot > 0.999999f ? 0f : Mathf.Acos (dot) * 2f * Mathf.Rad2Deg;
        }

        static Quaternion Normalize (Quaternion q)
        {
            float m = Mathf.Sqrt (Dot (q, q));
            if (m < 1e-6f) return identity;
            return new Quaternion (q.x / m, q.y / m, q.z / m, q.w / m);
        }

        public static Quaternion SlerpUnclamped (Quaternion a, Quaternion b, float t)
        {
            float dot = Dot (a, b);
            if (dot < 0f) { b = new Quaternion (-b.x, -b.y, -b.z, -b.w); dot = -dot; }
            if (dot > 0.9995f) return LerpUnclamped (a, b, t);
            float theta = Mathf.Acos (dot);
            float sinTheta = Mathf.Sin (theta);
            float wa = Mathf.Sin ((1f - t) * theta) / sinTheta;
            float wb = Mathf.Sin (t * theta) / sinTheta;
            return new Quaternion (a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
        }
        public static Quaternion Slerp (Quaternion a, Quaternion b, float t) { return SlerpUnclamped (a, b, Mathf.Clamp01 (t)); }

        static Quaternion LerpUnclamped (Quaternion a, Quaternion b, float t)
        {
            if (Dot (a, b) < 0f) b = new Quaternion (-b.x, -b.y, -b.z, -b.w);
            return Normalize (new Quaternion (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t));
        }

        public static Quaternion RotateTowards (Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle (from, to);
            if (angle == 0f) return to;
            return SlerpUnclamped (from, to, Mathf.Min (1f, maxDegreesDelta / angle));
        }


        public static Quaternion operator * (Quaternion a, Quaternion b)
        {
            return new Quaternion (
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
                a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator * (Quaternion q, Vector3 v)
        {
            float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
            float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
            float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
            float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
            return new Vector3 (
                (1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
                (xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
                (xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
        }

        public static bool operator == (Quaternion a, Quaternion b) { return Dot (a, b) > 0.999999f; }
        public static bool operator != (Quaternion a, Quaternion b) { return !(a == b); }
        public bool Equals (Quaternion other) { return x.Equals (other.x) && y.Equals (other.y) && z.Equals (other.z) && w.Equals (other.w); }
        public override bool Equals (object other) { return other is Quaternion && Equals ((Quaternion)other); }
        public override int GetHashCode () { return HashCode.Combine (x, y, z, w); }
        public override string ToString () { return string.Format ("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
    }

    [Serializable]
    public struct Color : IEquatable<Color>
    {
        public float r;
        public float g;
        public float b;
        public float a;
        public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public Color (float r, float g, float b) { this.r = r; this.g = g; this.b = b; this.a = 1f; }
        public static Color white { get { return new Color (1f, 1f, 1f, 1f); } }
        public static Color black { get { return new Color (0f, 0f, 0f, 1f); } }
        public static Color red { get { return new Color (1f, 0f, 0f, 1f); } }
        public static Color green { get { return new Color (0f, 1f, 0f, 1f); } }
        public static Color LerpUnclamped (Color a, Color b, float t)
        {
            return new Color (a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
        /// <summary>
        /// Each channel is compared exactly here, while Unity's Color == goes through Vector4 and
        /// counts colours within a tiny squared distance as equal.
        /// </summary>
        public static bool operator == (Color a, Color b) { return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a; }
        public static bool operator != (Color a, Color b) { return !(a == b); }
        public static implicit operator Color (Color32 c) { return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
        public bool Equals (Color other) { return this == other; }
        public override bool Equals (object other) { return other is Color && Equals ((Color)other); }
        public override int GetHashCode () { return HashCode.Combine (r, g, b, a); }
        public override string ToString () { return string.Format ("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    [Serializable]
    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;
        public Color32 (byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        static byte Byte (float f) { return (byte)Math.Round (Mathf.Clamp01 (f) * 255f); }
        public static implicit operator Color32 (Color c) { return new Color32 (Byte (c.r), Byte (c.g), Byte (c.b), Byte (c.a)); }
        public override string ToString () { return string.Format ("RGBA({0}, {1}, {2}, {3})", r, g, b, a); }
    }

    [Serializable]
    public struct Bounds
    {
        Vector3 m_Center;
        Vector3 m_Extents;
        public Bounds (Vector3 center, Vector3 size) { m_Center = center; m_Extents = size * 0.5f; }
        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
        public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
        public Vector3 min { get { return m_Center - m_Extents; } }
        public Vector3 max { get { return m_Center + m_Extents; } }
        public bool Contains (Vector3 point)
        {
            Vector3 a0 = min, a1 = max;
            return point.x >= a0.x && point.x <= a1.x && point.y >= a0.y && point.y <= a1.y && point.z >= a0.z && point.z <= a1.z;
        }
        // The distance along the ray to where it enters the box, or false.
        public bool IntersectRay (Ray ray, out float distance)
        {
            distance = 0f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector3 lo = min, hi = max;
            for (int i = 0; i < 3; i++) {
                float o = Axis (ray.origin, i), d = Axis (ray.direction, i);
                if (Math.Abs (d) < 1e-9f) {
                    if (o < Axis (lo, i) || o > Axis (hi, i)) return false;
                    continue;
                }
                float t1 = (Axis (lo, i) - o) / d, t2 = (Axis (hi, i) - o) / d;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max (tmin, t1);
                tmax = Math.Min (tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmax < 0f) return false;
            distance = Math.Max (tmin, 0f);
            return true;
        }
        static float Axis (Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        public override string ToString () { return string.Format ("Center: {0}, Extents: {1}", m_Center, m_Extents); }
    }

    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;
        public Ray (Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
    }
}
