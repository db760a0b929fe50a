// A plain stand-in for the Unity engine, which is not rebuilt here: only what AnimatedUVs calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;
		public static Vector2 zero = new Vector2(0.0f, 0.0f);

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b)
		{
			return new Vector2(a.x + b.x, a.y + b.y);
		}

		public static Vector2 operator *(Vector2 a, float d)
		{
			return new Vector2(a.x * d, a.y * d);
		}
	}

	public static class Mathf
	{
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * System.Math.Clamp(t, 0.0f, 1.0f);
		}
	}

	public static class Time
	{
		// Set by whoever plays the engine's part, before each Update.
		public static float deltaTime;
	}

	public class Material
	{
		private Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public void SetTextureOffset(string name, Vector2 offset)
		{
			offsets[name] = offset;
		}

		public Vector2 GetTextureOffset(string name)
		{
			return offsets.GetValueOrDefault(name);
		}
	}

	public class Renderer
	{
		public bool enabled = true;
		public Material[] materials;
	}

	public class MonoBehaviour
	{
		public Renderer renderer;
	}
}
