/*
 * Jitters a mesh each physics step by replacing its vertices with the copies saved in Awake plus
 * random x and y offsets; since each step starts from the originals, offsets never build up.
 */
using UnityEngine;

[System.Serializable]
public class VibrateVertices : MonoBehaviour {
	public float vibrationDampening = 10f;

	private Vector3[] originalVertices;
	private MeshFilter meshFilter;
	
	public void Awake () {
		meshFilter = GetComponent<MeshFilter>();
		
		originalVertices = new Vector3[meshFilter.mesh.vertices.Length];
		
		System.Array.Copy (meshFilter.mesh.vertices, originalVertices, meshFilter.mesh.vertices.Length);
	}
	
	public Vector3[] RandomizePositions (Vector3[] positions) {
		var vertices = new Vector3[meshFilter.mesh.vertices.Length];
		for (var i = 0; i < vertices.Length; i++) {
			// Each offset lies within ±0.5 / vibrationDampening, e.g. ±0.05 at 10.
			vertices[i].x = positions[i].x + (Random.value - 0.5f) / vibrationDampening;
			vertices[i].y = positions[i].y + (Random.value - 0.5f) / vibrationDampening;
			vertices[i].z = positions[i].z;
		}
		return vertices;
	}
	
	public void FixedUpdate () {
		meshFilter.mesh.vertices = RandomizePositions (originalVertices);
	}

}
