using System;
using Boo.Lang;
using UnityEngine;

/// <summary>
/// Boo's callable types.
/// </summary>
public static class CompilerGenerated
{
	public delegate void ajz(int v);

	public delegate void ako(int v, ajz apply);

	public delegate bool akp(int i);

	/// <summary>
	/// A time-to-matrix callable; Boo hands it on to a Func where one is expected.
	/// </summary>
	public sealed class akg : ICallable
	{
		private readonly Func<float, Matrix4x4> f;

		public akg(Func<float, Matrix4x4> f)
		{
			this.f = f;
		}

		public object Call(object[] args)
		{
			return f((float)args[0]);
		}

		public static implicit operator Func<float, Matrix4x4>(akg a)
		{
			return a == null ? null : a.f;
		}
	}
}
