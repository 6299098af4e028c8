/*
 * In play mode it destroys its object on PC; in the editor, where ExecuteInEditMode runs Awake, it
 * swaps itself for a WiiU-only BuildSpecificObject.
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class OnlyOnConsole : MonoBehaviour
{
	private bool selfDestruct;
	
	public void Awake()
	{
		if (Application.isPlaying)
		{
			if (BuildConfig.hardwareMode == HardwareMode.PC) Destroy(gameObject);
		}
		else
		{
			BuildSpecificObject o = gameObject.AddComponent<BuildSpecificObject>();
			o.contentModeFilter = BuildConfig.allContentModes;
			o.hardwareModeFilter = HardwareMode.WiiU;
			Debug.Log(new StringBuilder("Destroying ").Append(gameObject.name).Append(" OnlyOnConsole, inserting equivalent BuildSpecificObject").ToString(), o);
			// Deferred Destroy cannot be used outside play mode, hence DestroyImmediate.
			DestroyImmediate(this);
		}
	}
}
