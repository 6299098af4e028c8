/*
 * A base listener with an empty blocked-state hook for subclasses to override.
 */
using UnityEngine;

[System.Serializable]
public class TeslaGUIElementListener : MonoBehaviour
{
	public virtual void OnElementBlocked(bool blocked)
	{
	}
}
