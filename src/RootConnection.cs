/*
 * Moves its object to the scene root as soon as it wakes.
 */
using UnityEngine;

    /// <summary>
    /// Root Connection.
    /// </summary>
    [System.SerializableAttribute]	
    public class RootConnection : MonoBehaviour
    {
	    public void Awake()	
	    {
		    this.transform.parent = null;
	    }
    }
