/*
 * Holds four speed values; its Update is empty, so the component does nothing itself.
 */
using UnityEngine;

[System.Serializable]
public class TimeControl : MonoBehaviour {
    public float normalSpeed = 1;
    public float slowSpeed = 0.2f;
    public float fastSpeed = 3f;
    public float reverseSpeed = -1;
	
	public void Update () {
		
	}
}
