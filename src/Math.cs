/*
 * Approximates square roots: the input's float bits, read as an int, seed a guess at the inverse
 * root, which Newton steps refine before it is multiplied by the input.
 */
using UnityEngine;
using System.Runtime.InteropServices;

	public static class Math
	{
		public static float Frsqrte(float z)
		{
			if (z == 0f)
			{
				return 0f;
			}
			Math.FloatIntUnion floatIntUnion = new Math.FloatIntUnion();
			floatIntUnion.tmp = 0;
			float halfZ = 0.5f * z;
			floatIntUnion.f = z;
			// Halving the bit pattern and subtracting it from a fixed integer gives the first
			// guess; checked throws if the result leaves the int range.
			floatIntUnion.tmp = checked(1597463174 - (floatIntUnion.tmp >> 1));
			floatIntUnion.f *= 1.5f - halfZ * floatIntUnion.f * floatIntUnion.f;
			return floatIntUnion.f * z;
		}

		public static float Frsqrte2(float z)
		{
			if (z == 0f)
			{
				return 0f;
			}
			Math.FloatIntUnion floatIntUnion = new Math.FloatIntUnion();
			floatIntUnion.tmp = 0;
			float halfZ = 0.5f * z;
			floatIntUnion.f = z;
			floatIntUnion.tmp = checked(1597463174 - (floatIntUnion.tmp >> 1));
			floatIntUnion.f *= 1.5f - halfZ * floatIntUnion.f * floatIntUnion.f;
			floatIntUnion.f *= 1.5f - halfZ * floatIntUnion.f * floatIntUnion.f;
			return floatIntUnion.f * z;
		}
		
		[System.Serializable]
		[StructLayout (LayoutKind.Explicit)]
		private struct FloatIntUnion
		{
			/// <summary>
			/// f and tmp share offset 0, so each one reads the other's four bytes.
			/// </summary>
			[FieldOffset (0)]
			public float f;
			
			[FieldOffset (0)]
			public int tmp;
		}
	}
