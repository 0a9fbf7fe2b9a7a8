// Stand-in for the game engine: the transform and its maths; System.Numerics does the rotations.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine;

public class Transform:Component
{
    internal List<Transform> children = new();

    Transform    parentTransform;
    N.Quaternion local = N.Quaternion.Identity;

    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1f, 1f, 1f);

    public Transform parent
    {
        get => parentTransform;
        // Only the world position is kept on reparenting; the local rotation is left as it was, so
        // the world rotation changes, whereas Unity keeps world rotation and scale too.
        set
        {
            Vector3 p = position;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            position = p;
        }
    }

    N.Quaternion Parent => parent is null? N.Quaternion.Identity: parent.rotation.q;

    public Quaternion rotation { get => new Quaternion(Parent*local); set => local = N.Quaternion.Inverse(Parent)*value.q; }

    public Vector3 position
    {
        // Parent scale plays no part in world position here, unlike Unity, which scales the local
        // position by its parents' scale.
        get => parent is null? localPosition: parent.position+parent.rotation*localPosition;
        set => localPosition = parent is null? value: new Quaternion(N.Quaternion.Inverse(Parent))*(value-parent.position);
    }

    public Vector3 eulerAngles { get => Euler(rotation); set => rotation = new Quaternion(Euler(value)); }

    public Vector3 localEulerAngles { get => Euler(new Quaternion(local)); set => local = Euler(value); }

    public Vector3 forward => rotation*new Vector3(0f, 0f, 1f);

    public Vector3 up => rotation*Vector3.up;

    public void LookAt(Vector3 point)
    {
        Vector3 d   = point-position;
        eulerAngles = new Vector3(-Mathf.Atan2(d.y, Mathf.Sqrt(d.x*d.x+d.z*d.z)), Mathf.Atan2(d.x, d.z), 0f)*Mathf.Rad2Deg;
    }

    // The engine's order: z, then x, then y, in degrees.
    static N.Quaternion Euler(Vector3 e) => N.Quaternion.CreateFromYawPitchRoll(e.y/Mathf.Rad2Deg, e.x/Mathf.Rad2Deg, e.z/Mathf.Rad2Deg);

    static Vector3 Euler(Quaternion q)
    {
        Vector3 f = q*new Vector3(0f, 0f, 1f), u = q*Vector3.up, r = q*new Vector3(1f, 0f, 0f);
        return new Vector3(Degrees(MathF.Asin(Math.Clamp(-f.y, -1f, 1f))), Degrees(Mathf.Atan2(f.x, f.z)), Degrees(Mathf.Atan2(r.y, u.y)));
    }

    static float Degrees(float radians) => (radians*Mathf.Rad2Deg+360f)%360f;
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 up => new Vector3(0f, 1f, 0f);

    public float magnitude => Mathf.Sqrt(x*x+y*y+z*z);

    public static float Distance(Vector3 a, Vector3 b) => (a-b).magnitude;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x+b.x, a.y+b.y, a.z+b.z);

    public static Vector3 operator -(Vector3 a, Vector3 b) => a+b*-1f;

    public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x*f, a.y*f, a.z*f);

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Vector4
{
    public float x, y, z, w;

    public static implicit operator Vector4(Vector2 v) => new Vector4 { x = v.x, y = v.y };

    public static implicit operator Vector4(Vector3 v) => new Vector4 { x = v.x, y = v.y, z = v.z };
}

public struct Quaternion
{
    internal N.Quaternion q;

    internal Quaternion(N.Quaternion q) { this.q = q; }

    public static float Angle(Quaternion a, Quaternion b) => 2f*MathF.Acos(MathF.Min(MathF.Abs(N.Quaternion.Dot(a.q, b.q)), 1f))*Mathf.Rad2Deg;

    public static Vector3 operator *(Quaternion r, Vector3 v)
    {
        N.Vector3 t = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), r.q);
        return new Vector3(t.X, t.Y, t.Z);
    }
}

public static class Mathf
{
    public const float PI = MathF.PI, Rad2Deg = 180f/PI;

    public static float Max(params float[] values) => values.Max();
    public static float Min(float a, float b) => MathF.Min(a, b);
    public static float Atan(float f) => MathF.Atan(f);
    public static float Atan2(float y, float x) => MathF.Atan2(y, x);
    public static float Sqrt(float f) => MathF.Sqrt(f);
    public static float Sin(float f) => MathF.Sin(f);
    public static float Pow(float f, float p) => MathF.Pow(f, p);
}

public struct Bounds
{
    public Vector3 center, extents;

    public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size*0.5f; }

    public void Encapsulate(Bounds b)
    {
        Vector3 min = Pick(center-extents, b.center-b.extents, MathF.Min);
        Vector3 max = Pick(center+extents, b.center+b.extents, MathF.Max);
        center      = (min+max)*0.5f;
        extents     = (max-min)*0.5f;
    }

    static Vector3 Pick(Vector3 a, Vector3 b, Func<float, float, float> f) => new Vector3(f(a.x, b.x), f(a.y, b.y), f(a.z, b.z));
}

public struct Keyframe
{
    public float time, value;

    public Keyframe(float time, float value) { this.time = time; this.value = value; }
}

public class AnimationCurve
{
    Keyframe[] keys;

    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

    /// <summary>
    /// Points between keys are joined by straight lines here; Unity's curve uses each key's
    /// tangents.
    /// </summary>
    public float Evaluate(float time)
    {
        int i = Array.FindIndex(keys, k => k.time>=time);
        if (i<=0) return keys[i<0? keys.Length-1: 0].value;

        Keyframe a = keys[i-1], b = keys[i];
        return a.value+(b.value-a.value)*(time-a.time)/(b.time-a.time);
    }
}

public static class Time
{
    public static float deltaTime;
}

public static class Random
{
    static System.Random random = new();

    /// <summary>
    /// 1 is never returned here, while Unity's value can be 1.
    /// </summary>
    public static float value => (float)random.NextDouble();
}
