using UnityEngine;

/// <summary>
/// A copy of the vector with one coordinate replaced, e.g. box.size.SetY(h).
/// </summary>
[System.Runtime.CompilerServices.CompilerGlobalScope()]
public static class Vector3ExtensionsModule
{
	public static Vector3 SetX(this Vector3 v, float x) { v.x = x; return v; }
	public static Vector3 SetY(this Vector3 v, float y) { v.y = y; return v; }
	public static Vector3 SetZ(this Vector3 v, float z) { v.z = z; return v; }
}
