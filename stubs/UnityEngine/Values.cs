// Stand-in for the Unity engine: value types (Vector2, Vector3, Color, Rect), Mathf and Random.
using System;

namespace UnityEngine;

public record struct Vector2(float x, float y)
{
	public static Vector2 zero => new Vector2(0, 0);
	public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	public override string ToString() => $"({x:F2}, {y:F2})";
}

/// <summary>
/// Equality here is the record's exact comparison of fields, unlike Unity, whose Vector3 == also
/// treats vectors within a tiny distance of each other as equal.
/// </summary>
public record struct Vector3(float x, float y, float z)
{
	public static Vector3 zero => new Vector3(0, 0, 0);
	public static Vector3 one => new Vector3(1, 1, 1);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public record struct Color(float r, float g, float b, float a)
{
	public Color(float r, float g, float b) : this(r, g, b, 1) { }
	public static Color white => new Color(1, 1, 1);
}

public record struct Rect(float x, float y, float width, float height);

public static class Mathf
{
	public static int Min(int a, int b) => Math.Min(a, b);
	public static float Max(float a, float b) => Math.Max(a, b);
	public static int Max(int a, int b) => Math.Max(a, b);
}

public static class Random
{
	static System.Random r = new System.Random();
	public static void InitState(int seed) => r = new System.Random(seed);
	public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : r.Next(minInclusive, maxExclusive);
}
