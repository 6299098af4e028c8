using System;
using UnityEngine;

/// <summary>
/// A strip of tiles from an autotile set, drawn as one quad per tile in the object's unit square
/// along x. The tile count follows the object's length in heights (x scale over y scale); the
/// "indexed cache" is the tile count last built, kept in the scene so a strip is rebuilt only
/// when its length changes, unless bypass_cache is set.
/// </summary>
[Serializable]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Autotile : MonoBehaviour
{
	public string tilesetKey = "";
	public AutotileBaseCorner useCorner = AutotileBaseCorner.Horizontal;
	public SqueezeMode squeezeMode;
	public bool bypass_cache;
	[SerializeField]
	int indexedTiles;

	protected int frame;

	protected int frameCount {
		get {
			AutotileConfig.AnimationSet set;
			return AutotileConfig.config.animationSets.TryGetValue(tilesetKey, out set) ? Mathf.Max(1, set.frames) : 1;
		}
	}

	public int TileCount()
	{
		if (squeezeMode == SqueezeMode.Squeeze)
			return 1;
		Vector3 s = transform.lossyScale;
		return s.y == 0 ? 1 : Mathf.Max(1, Mathf.RoundToInt(Mathf.Abs(s.x / s.y)));
	}

	/// <summary>
	/// Starts over from the first frame and builds the strip anew.
	/// </summary>
	public void Reset()
	{
		frame = 0;
		indexedTiles = TileCount();
		Build();
	}

	public void Refresh()
	{
		int tiles = TileCount();
		if (bypass_cache || tiles != indexedTiles || !GetComponent<MeshFilter>().sharedMesh)
		{
			indexedTiles = tiles;
			Build();
		}
	}

	public void ApplyIndexedCache()
	{
		if (bypass_cache || indexedTiles < 1)
			indexedTiles = TileCount();
		Build();
	}

	/// <summary>
	/// Writes the current frame's texture coordinates into the built strip.
	/// </summary>
	public void RewriteUVsHack()
	{
		Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
		if (!mesh || mesh.vertexCount != indexedTiles * 4)
			Build();
		else
			mesh.uv = UVs();
	}

	void Build()
	{
		int tiles = Mathf.Max(1, indexedTiles);
		Vector3[] vertices = new Vector3[tiles * 4];
		int[] triangles = new int[tiles * 6];
		for (int i = 0; i < tiles; i++)
		{
			float x0 = -0.5f + (float)i / tiles, x1 = -0.5f + (float)(i + 1) / tiles;
			vertices[i * 4] = new Vector3(x0, -0.5f);
			vertices[i * 4 + 1] = new Vector3(x0, 0.5f);
			vertices[i * 4 + 2] = new Vector3(x1, 0.5f);
			vertices[i * 4 + 3] = new Vector3(x1, -0.5f);
			int[] quad = { 0, 1, 2, 0, 2, 3 };
			for (int k = 0; k < 6; k++)
				triangles[i * 6 + k] = i * 4 + quad[k];
		}
		Mesh mesh = new Mesh();
		mesh.name = tilesetKey;
		mesh.vertices = vertices;
		mesh.uv = UVs();
		mesh.triangles = triangles;
		GetComponent<MeshFilter>().sharedMesh = mesh;
	}

	Vector2[] UVs()
	{
		int tiles = Mathf.Max(1, indexedTiles);
		int frames = frameCount;
		float v0 = 1f - (float)(frame % frames + 1) / frames, v1 = v0 + 1f / frames;
		Vector2[] uv = new Vector2[tiles * 4];
		for (int i = 0; i < tiles; i++)
		{
			// Column 1 is the middle tile; the strip's ends take columns 0 and 2 when corners are on.
			int column = 1;
			if (useCorner == AutotileBaseCorner.Horizontal && tiles > 1)
				column = i == 0 ? 0 : i == tiles - 1 ? 2 : 1;
			float u0 = column / 3f, u1 = (column + 1) / 3f;
			uv[i * 4] = new Vector2(u0, v0);
			uv[i * 4 + 1] = new Vector2(u0, v1);
			uv[i * 4 + 2] = new Vector2(u1, v1);
			uv[i * 4 + 3] = new Vector2(u1, v0);
		}
		return uv;
	}
}
