/*
 * Edit-mode component storing a ready flag, a mesh GUID and a sub-index that starts at -1.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[ExecuteInEditMode]
public class MeshDecoupler : MonoBehaviour
{
    public bool ready;
    public string meshGUID;
    public int subIndex;

    public MeshDecoupler()
    {
        subIndex=-1;
    }
   
    private Dictionary<string,object[]> _multiMeshReference;

    public void Awake () {
    }

    /// <summary>
    /// IndexerName exposes this indexer to other .NET languages as indexOfMesh; it takes a mesh, an
    /// asset path and a GUID and returns -1.
    /// </summary>
    [System.Runtime.CompilerServices.IndexerName("indexOfMesh")]
    public int this[Mesh assetMesh,string assetPath,string guid]
    {
        get { 
            return -1;
        }
    }

    public Mesh get_subMesh(string guid,int index) 
    {
        return null;
    }
    
    public void Restore()
    {
    }

}
