/*
 * Records the batched child objects with their renderer enabled states, and later restores those
 * states and removes its own combined mesh components. StoreThese fills the record,
 * RestoreChildren walks it as an iterator that yields progress, and RestoreEnDisRenderers drains
 * that iterator in one call. Static helpers test whether an object qualifies for batching and find
 * the first qualifying shader below an object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[System.Serializable]
public class SimpleSpriteBatcher : MonoBehaviour
{
	[SerializeField]
	protected List<SimpleSpriteBatcherChild> children;
	public bool combineSubMeshes;
	public bool hasCompiled;
	
	public SpriteBatcherColorMode colorMode;
	public SpriteBatcherPackingMode packingMode;
	public SpriteBatcherFilterEdge filterEdge;
	public SpriteBatcherMeshMode meshMode;

    public SimpleSpriteBatcher()
    {
        combineSubMeshes = true;
		filterEdge =(SpriteBatcherFilterEdge.Some | SpriteBatcherFilterEdge.One | SpriteBatcherFilterEdge.Two | SpriteBatcherFilterEdge.Four);
    }
	
	public void StoreThese(List<GameObject> gameObjectArray, List<bool> enableArray)
	{
		// Reuses the existing list instance when there is one.
		if (children!=null)
			children.Clear();
		else
			children=new List<SimpleSpriteBatcherChild>();
			
		// Pairs each object with the enable flag at the same position; null or destroyed objects
		// are skipped.
		foreach(object[] gameObjectAndEnableArray in Boo.Lang.Builtins.zip(gameObjectArray,enableArray))
		{
			GameObject gameObject=(GameObject)gameObjectAndEnableArray[0];
			var newEnable=(bool)gameObjectAndEnableArray[1];
			if(gameObject)
				children.Add(new SimpleSpriteBatcherChild(gameObject,newEnable));
		}
	}
	
	public void RestoreEnDisRenderers()
	{
		// Runs the iterator to the end at once and ignores the progress values; using disposes it
		// afterwards.
		using (var routine = this.RestoreChildren())
			while (routine.MoveNext())
			{}
		
	}
	
	public System.Collections.Generic.IEnumerator<float> RestoreChildren()
	{
		var count=0;
		foreach(SimpleSpriteBatcherChild childRenderer in children)
		{
			// Progress is yielded before each child, so 4 children report 0, 0.25, 0.5 and 0.75,
			// never 1.
			yield return ((float)count/(float)children.Count);			
			childRenderer.Apply();
			var dc=childRenderer.obj.GetComponent<MaterialDecoupler>();
			if(dc) dc.Restore();
			var dm=childRenderer.obj.GetComponent<MeshDecoupler>();
			if(dm) dm.Restore();
			count++;
		}
		
		// Reached only after every child is restored; stopping the iterator early leaves the mesh
		// components and hasCompiled unchanged.
		DestroyImmediate(GetComponent<MeshFilter>());
		DestroyImmediate(GetComponent<MeshRenderer>());
		hasCompiled=false;
	}
	
	public static bool HasValidMaterial(GameObject gameObject, bool allowAutotiles)
	{
		// With checkShader false, the shader passed in is not compared.
		return SimpleSpriteBatcherObjectChecker.GetChildBatchType(new Shader(),gameObject, false, allowAutotiles)==SimpleChildBatchType.Main;
	}

    public static Shader FirstValidShader(GameObject callingObject, bool allowAutotiles)
    {
        foreach (MeshRenderer r in callingObject.GetComponentsInChildren<MeshRenderer>())
        {
            var g = r.gameObject;
            // GetComponentsInChildren includes the calling object, so it is skipped here; null
            // means no child qualifies.
            if ((g != callingObject) && HasValidMaterial(g, allowAutotiles)) return r.sharedMaterial.shader;
        }
        return null;
    }
 
}
