/*
 * Records each child's former parent and the batcher objects, so RestoreAll can undo a batching
 * step. StoreChildren and StoreBatchers must run before RestoreAll, because it iterates both
 * lists. RestoreAll re-enables renderers through each batcher, reparents the children, then
 * destroys the batcher objects.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[System.Serializable]
public class OldChildPosition
{
    [SerializeField]
    public GameObject child;
    [SerializeField]
    public Transform oldParent;
    
    public OldChildPosition(GameObject o,Transform p)
    {
        child=o;
        oldParent=p;
    }
    
    /// <summary>
    /// Puts the child back under the stored parent; a null parent makes it a root object.
    /// </summary>
    public void Restore()
    {
        child.transform.parent=oldParent;
    }

}

[System.Serializable]
public class SimpleBatcherSplitter : MonoBehaviour
{
    [SerializeField]
    protected List<OldChildPosition> childPositions;
    [SerializeField]
    protected List<GameObject> batchers;
    
    public void StoreChildren(GameObject[] children)
    {
        // Replaces any earlier record instead of appending to it.
        childPositions = new List<OldChildPosition>();
        foreach(GameObject thisChild in children)
        {
            childPositions.Add(new OldChildPosition(thisChild,thisChild.transform.parent));
        }
    }
    
    public void StoreBatchers(SimpleSpriteBatcher[] batcherArray)
    {
        batchers = new List<GameObject>();
        foreach(SimpleSpriteBatcher thisBatcher in batcherArray)
        {
            batchers.Add(thisBatcher.gameObject);
        }
    }
    
    public void RegisterUndo()
    {
    }
    
    public void RestoreAll()
    {
        // Renderer states are restored first, because the restore runs on components of the
        // batcher objects destroyed below.
        foreach(GameObject batcher in batchers)
        {
            batcher.GetComponent<SimpleSpriteBatcher>().RestoreEnDisRenderers();
        }
        
        foreach(var c in childPositions)
        {         
            c.Restore();
        }
        foreach(GameObject batcher in batchers)
        {
            // DestroyImmediate removes the object at once, which also works in edit mode.
            DestroyImmediate(batcher.gameObject);
        }

    }
}
