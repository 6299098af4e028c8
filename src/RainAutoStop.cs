/*
 * If any scene in Scene.allScenes is named "100 Menu Cutscene", hides the listed rain objects by
 * zeroing their material alpha. It also calls OnPushButton on every IPBListener attached to the
 * lightning objects.
 */
using System;
using UnityEngine;

[Serializable] public class RainAutoStop: MonoBehaviour {
    public GameObject[] rainObjects;
    public GameObject[] lightningObjects;

    public RainAutoStop() {}

    public void Awake () {
        foreach(var scene in Scene.allScenes) {
            if(scene.name == "100 Menu Cutscene") {
                FadeRain(rainObjects);
                BlockLightning();
                break;
            }
        }
    }

    public void FadeRain (GameObject[] objs) {
        foreach(var rain in objs) {
            // Renderer.material returns this renderer's own material instance, so only these
            // objects lose their alpha.
            var mat = rain.GetComponent<Renderer>().material;
            var color = mat.color;
            color.a = 0;

            mat.color = color;
            Debug.Log("Disabled Rain!");
        }
    }

    public void BlockLightning () {
        foreach(var lightning in lightningObjects) {
            foreach(var listener in lightning.GetComponents<MonoBehaviour>()) {
                if(listener is IPBListener) {
                    Debug.Log("Disabled Lightning!");
                    (listener as IPBListener).OnPushButton();
                }
            }
        }
    }
}
