/*
 * Edit-mode component storing a ready flag and material GUID strings.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class MaterialDecoupler : MonoBehaviour
{
    public bool ready;
    public string[] materialGUIDs;

	public void Awake () {
    }
    
    public void Restore()
    {
    }
}
