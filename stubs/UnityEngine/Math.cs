// Stand-in for Unity's engine API, written for this project: vectors, colours, Mathf, Random, keys.
using System;
using System.Linq;

namespace UnityEngine;

public record struct Vector2(float x, float y) {
    public static readonly Vector2 down = new(0, -1);
    public float magnitude => MathF.Sqrt(x * x + y * y);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
    public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
}

public record struct Vector3(float x, float y, float z) {
    public Vector3(float x, float y) : this(x, y, 0) { }
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
}

public struct Quaternion {
    /// <summary>
    /// All zeros here, unlike Unity's identity of (0, 0, 0, 1).
    /// </summary>
    public static readonly Quaternion identity = new();
}

public record struct Color(float r, float g, float b, float a = 1) {
    public static readonly Color green = new(0, 1, 0), red = new(1, 0, 0), yellow = new(1, 0.92f, 0.016f);

    public static Color Lerp(Color a, Color b, float t) {
        t = Math.Clamp(t, 0, 1);
        return new(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    }
}

public static class ColorUtility {
    public static string ToHtmlStringRGB(Color c) => $"{Byte(c.r):X2}{Byte(c.g):X2}{Byte(c.b):X2}";
    static int Byte(float v) => (int)MathF.Round(Math.Clamp(v, 0, 1) * 255);
}

public static class Mathf {
    public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
    public static float Abs(float f) => Math.Abs(f);
    /// <summary>
    /// Throws on an empty list, where Unity's Mathf.Max returns 0.
    /// </summary>
    public static float Max(params float[] values) => values.Max();
}

public static class Random {
    static readonly System.Random random = new();

    public static int Range(int min, int max) => min < max ? random.Next(min, max) : min;
    public static float Range(float a, float b) => a + (b - a) * random.NextSingle();

    /// <summary>Any opaque colour, drawn as RGB.</summary>
    public static Color ColorHSV() => new(random.NextSingle(), random.NextSingle(), random.NextSingle());
}

/// <summary>
/// Only None and the letters exist here; Unity's KeyCode has many more values.
/// </summary>
public enum KeyCode {
    None = 0,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
}
