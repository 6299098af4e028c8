/*
 * Exposes a box shape as a read-only array of Unity Vector2 vertices.
 */
using UnityEngine;

public interface IBoxShaped
{
	Vector2[] verts { get; }
}
