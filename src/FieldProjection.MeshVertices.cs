using System.Collections.Generic;
using UnityEngine;

public partial class FieldProjection {
	/// <summary>
	/// The vertices of the mesh as it is before any projection, in mesh order.
	/// </summary>
	public IEnumerable<Vector3> MeshVertices() {
		foreach(Vector3 v in filter.mesh.vertices)
			yield return v;
	}
}
