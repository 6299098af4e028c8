/*
 * Keeps its object only on PC hardware. At play time it destroys the object on other hardware, and
 * in the editor it replaces itself with an equivalent BuildSpecificObject.
 */
using UnityEngine;

/// <summary>
/// Remove on console.
/// </summary>
[System.SerializableAttribute]	
[ExecuteInEditMode]
public class RemoveOnConsole : MonoBehaviour
{
    public void Awake()
    {
        if (Application.isPlaying)
        {
            if (BuildConfig.hardwareMode != HardwareMode.PC)
                Destroy(gameObject);
        }
        else
        {
            var buildSpecificObject = gameObject.AddComponent<BuildSpecificObject>();
            buildSpecificObject.contentModeFilter = BuildConfig.allContentModes;
            buildSpecificObject.hardwareModeFilter = HardwareMode.PC;

            Debug.Log("Destroying " + gameObject.name + " OnlyOnConsole, inserting equivalent BuildSpecificObject", buildSpecificObject);
            // Removes only this component, which leaves the object and its new BuildSpecificObject
            // in place.
            DestroyImmediate(this);
        }
    }
}
