// Stand-in for the Unity engine: vectors and rotations.
using System;

namespace UnityEngine;

public struct Vector3 {
	public float x;
	public float y;
	public float z;

	public Vector3 (float x, float y, float z) {
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public static Vector3 zero {
		get { return new Vector3(0f, 0f, 0f); }
	}

	internal float magnitude {
		get { return MathF.Sqrt(Dot(this, this)); }
	}

	public Vector3 normalized {
		// Only an exact zero length gives zero, unlike Unity, which also returns zero for lengths
		// below 1e-5.
		get { return magnitude > 0f ? this * (1f / magnitude) : zero; }
	}

	public static float Distance (Vector3 a, Vector3 b) {
		return (a - b).magnitude;
	}

	internal static float Dot (Vector3 a, Vector3 b) {
		return a.x * b.x + a.y * b.y + a.z * b.z;
	}

	internal static Vector3 Cross (Vector3 a, Vector3 b) {
		return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public static Vector3 operator + (Vector3 a, Vector3 b) {
		return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public static Vector3 operator - (Vector3 a, Vector3 b) {
		return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public static Vector3 operator * (Vector3 a, float f) {
		return new Vector3(a.x * f, a.y * f, a.z * f);
	}
}

public struct Quaternion {
	public float x;
	public float y;
	public float z;
	public float w;

	const float Degrees = 180f / MathF.PI;

	public Quaternion (float x, float y, float z, float w) {
		this.x = x;
		this.y = y;
		this.z = z;
		this.w = w;
	}

	public static Quaternion identity {
		get { return new Quaternion(0f, 0f, 0f, 1f); }
	}

	// Unity's order: z first, then x, then y; degrees in 0..360.
	public Vector3 eulerAngles {
		get
		{
			Vector3 forward = this * new Vector3(0f, 0f, 1f);
			Vector3 right = this * new Vector3(1f, 0f, 0f);
			Vector3 up = this * new Vector3(0f, 1f, 0f);
			float pitch = MathF.Asin(Math.Clamp(-forward.y, -1f, 1f));
			if(MathF.Abs(forward.y) > 0.9999f)
			{
				return Wrap(new Vector3(pitch, MathF.Atan2(-right.z, right.x), 0f));
			}
			return Wrap(new Vector3(pitch, MathF.Atan2(forward.x, forward.z), MathF.Atan2(right.y, up.y)));
		}
		set { this = Euler(value); }
	}

	static Vector3 Wrap (Vector3 radians) {
		Vector3 d = radians * Degrees;
		return new Vector3((d.x + 360f) % 360f, (d.y + 360f) % 360f, (d.z + 360f) % 360f);
	}

	static Quaternion Axis (float degrees, Vector3 axis) {
		float half = degrees / Degrees / 2f;
		Vector3 v = axis * MathF.Sin(half);
		return new Quaternion(v.x, v.y, v.z, MathF.Cos(half));
	}

	public static Quaternion Euler (Vector3 e) {
		return Axis(e.y, new Vector3(0f, 1f, 0f)) * Axis(e.x, new Vector3(1f, 0f, 0f)) * Axis(e.z, new Vector3(0f, 0f, 1f));
	}

	internal static Quaternion Inverse (Quaternion q) {
		return new Quaternion(-q.x, -q.y, -q.z, q.w);
	}

	// Faces forward with the world's up; identity for a zero vector.
	public static Quaternion LookRotation (Vector3 forward) {
		if(forward.magnitude == 0f)
		{
			return identity;
		}
		Vector3 f = forward.normalized;
		return Euler(new Vector3(MathF.Asin(-f.y), MathF.Atan2(f.x, f.z), 0f) * Degrees);
	}

	public static Quaternion operator * (Quaternion a, Quaternion b) {
		return new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	}

	public static Vector3 operator * (Quaternion q, Vector3 v) {
		Vector3 u = new Vector3(q.x, q.y, q.z);
		Vector3 t = Vector3.Cross(u, v) * 2f;
		return v + t * q.w + Vector3.Cross(u, t);
	}
}
