using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class SpawnerToken : MonoBehaviour
{
    /// <summary>
    /// Spawner token string, that is a unique Identifier for this spawner in the Scene.
    /// </summary>
    public string spawnerName;

    public void Awake() {
    }
    
    /// <summary>
    /// The registry key is the editable spawnerName, so two spawners sharing a name overwrite each
    /// other.
    /// </summary>
    public override string ToString()
    {
        SpawnerToken outer=this;
        return outer.uniqueToken;
    }

    public string uniqueToken
    {
        get { return spawnerName; }
        set { spawnerName = value; }
    }
}
