// Stand-in for Unity's Random (UnityEngine): seedable, on System.Random; the same seed gives the same numbers.
using System;

namespace UnityEngine
{
	public sealed class Random
	{
		static int s_Seed;
		/// <summary>
		/// Seeded with 0 on every run, unlike Unity, and System.Random never yields Unity's
		/// sequence for a seed.
		/// </summary>
		static System.Random s_Rng = new System.Random(0);

		public static int seed
		{
			get { return s_Seed; }
			set { s_Seed = value; s_Rng = new System.Random(value); }
		}

		// Inclusive of 0 and 1, as Unity's.
		public static float value { get { return (float)(s_Rng.Next(0x1000001) / (double)0x1000000); } }

		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return max <= min ? min : min + s_Rng.Next(max - min); }

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = (float)(s_Rng.NextDouble() * 2.0 * Math.PI), r = (float)Math.Sqrt(s_Rng.NextDouble());
				return new Vector2(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle));
			}
		}
		public static Vector3 onUnitSphere
		{
			get
			{
				float z = (float)(s_Rng.NextDouble() * 2.0 - 1.0), angle = (float)(s_Rng.NextDouble() * 2.0 * Math.PI);
				float r = (float)Math.Sqrt(1.0 - z * z);
				return new Vector3(r * (float)Math.Cos(angle), r * (float)Math.Sin(angle), z);
			}
		}
		public static Vector3 insideUnitSphere { get { return onUnitSphere * (float)Math.Pow(s_Rng.NextDouble(), 1.0 / 3.0); } }
	}
}
