/*
 * Builds a jittering polygon mesh from the blob's descendant transforms. Start creates the mesh
 * once. Every Update re-reads the points, offsets each local position randomly in x and y, and
 * rebuilds the triangle list by joining each point after the first three to its two nearest
 * neighbours. It also assigns random UVs. Points are re-collected each frame, so adding or
 * removing child transforms changes the vertex count.
 */
using UnityEngine;

using Boo.Lang;

[System.Serializable]
public class EnergyBlob : MonoBehaviour 
{
	public float vibrationDampening = 10f;
	
    /// <summary>
    /// Descendant transforms other than this one; refreshed by UpdatePoints before each mesh build.
    /// </summary>
    private Transform[] points;
    private MeshFilter meshFilter;

	public void Awake() 
	{

	}
	
	public void Start()
	{
		meshFilter = gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter;
		
		UpdatePoints();
		Mesh mesh = SetUpMesh();
		meshFilter.mesh = mesh;
	}

	public void Update() 
	{
	    UpdatePoints();
    	meshFilter.mesh.vertices = RandomizePositions(GetNewPositions());
    	meshFilter.mesh.triangles = CalculateTriangles();
    	meshFilter.mesh.uv = CalculateUVS();
	}
	
	public Vector3[] RandomizePositions(Vector3[] positions)
	{
        for (int i = 0; i < positions.Length; i++)
        {
            // Offsets lie within ±0.5 / vibrationDampening, so the default 10 gives ±0.05 per
            // axis; z is left unchanged.
            positions[i].x += (Random.value - 0.5f) / vibrationDampening;
            positions[i].y += (Random.value - 0.5f) / vibrationDampening;
        }
        return positions;
	}
	
	public Vector3[] GetNewPositions()
	{	
		Vector3[] positions = new Vector3[points.Length];
		for (int i = 0; i < points.Length; i++) {
		  positions[i] = points[i].localPosition;
		}	
		return positions;
	}
	
    public int[] CalculateTriangles()
    {
        // One fixed triangle 0, 1, 2 plus one triangle per further point: 5 points give 3 + 2 * 3
        // = 9 indices. At least three points are needed for the writes below to fit.
        int[] triangles = new int[3 + ((points.Length - 3) * 3)];
        
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;
        
        int currentTriangle = 2;
        
        if (points.Length > 3) 
        {
            for (int i = 3; i < points.Length; i++) {
              // Neighbours are found by world position and may be any other point, earlier or
              // later in the list.
              int[] adjacentPoints = GetClosestPoints(points[i]);
              currentTriangle++;
              triangles[currentTriangle] = i;
              currentTriangle++;
              triangles[currentTriangle] = adjacentPoints[0];
              currentTriangle++;
              triangles[currentTriangle] = adjacentPoints[1];
            }    
        }
        
         return triangles; 
    }
    
	public Vector2[] CalculateUVS()
	{
		Vector2[] uvs = new Vector2[points.Length];
		for (int i = 0; i < uvs.Length; i++) {
		  // UVs are redrawn at random every frame.
		  uvs[i].x = Random.value;
		  uvs[i].y = Random.value;
		}
		return uvs;
	}
	
	public Mesh SetUpMesh()
	{
        Vector3[] positions = GetNewPositions();
        int[] triangles = CalculateTriangles();
        Vector2[] uvs = CalculateUVS();
        
        Mesh mesh = new Mesh();
        mesh.vertices = positions;
        mesh.uv = uvs;
        mesh.triangles = triangles;
        mesh.RecalculateNormals();
        
        return mesh;
	}
        
    public int[] GetClosestPoints(Transform point)
    {
    	// Find closest point
    	int closestPointIndex = 0;
        // Index 0 is the first candidate; the point itself is skipped by reference in the loop.
        float minDistance = Vector3.Distance(point.position, points[closestPointIndex].position);
        for (int i = 0; i < points.Length; i++)
        {
        	float dist;
            if (points[i] != point)
            {
                dist = Vector3.Distance(point.position, points[i].position);
                if (dist < minDistance)
                {
                    closestPointIndex = i;
                    minDistance = dist;
                }
            }
        }
        
        // Find second closest point
        int secondClosestPointIndex = (closestPointIndex != 0) ? 0 : 1;
        float secondMinDistance = Vector3.Distance(point.position, points[secondClosestPointIndex].position);
        for (int i = 0; i < points.Length; i++)
        {
	    	float dist;
            if ((points[i] != point) && (i != closestPointIndex))
            {
                dist = Vector3.Distance(point.position, points[i].position);
                if (dist < secondMinDistance)
                {
                    secondClosestPointIndex = i;
                    secondMinDistance = dist;
                }
            }
        }
        
        return new int[] {closestPointIndex, secondClosestPointIndex};
    }
    
    public void UpdatePoints()
    {
        // GetComponentsInChildren also returns this transform, so it is dropped and the array is
        // one shorter.
        Transform[] pointsWithRoot = transform.GetComponentsInChildren<Transform>();
        points = new Transform[pointsWithRoot.Length - 1];
        int pointsIndex = 0;
        for (int i = 0; i < pointsWithRoot.Length; i++)
        {
            if (pointsWithRoot[i] != transform)
            {
                points[pointsIndex] = pointsWithRoot[i];
                pointsIndex++;
            }
        }
    }   
}
