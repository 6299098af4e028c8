/*
 * Keeps a rain mesh centred on the camera's x and scrolls its texture against the camera's
 * horizontal motion. CityRain snaps its x to the camera in Awake, Start and each LateUpdate, then
 * turns the camera's x change since the last frame into a texture offset. CityLightning waits one
 * second, then plays its "lightning" clip.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

[Serializable] public class CityLightning: MonoBehaviour {
    public CityLightning() {}
    public System.Collections.IEnumerator Start() {
        yield return new WaitForSeconds(1);
        animation.Play("lightning");
    }
}

[Serializable] public class CityRain: MonoBehaviour {
    private Transform localTransform;

    private float deltaCamXPos;
    private float oldCamXPos;

    public float scrollSpeed = 5.0F;
    protected Material ourMaterial;

    public void Awake() {
        localTransform = transform;

        // Seeding the previous camera x here stops the first LateUpdate delta from being the
        // camera's whole x position.
        if(CameraController.controller)
            oldCamXPos = CamXPos();
        ourMaterial = GetComponent<MeshRenderer>().material;

        UpdatePos();
    }

    public System.Collections.IEnumerator Start() {
        UpdatePos();
        return null;
    }

    public float CamXPos() {
        return CameraController.controller.transform.position.x;
    }

    public void LateUpdate() {
        UpdatePos();

        if(CameraController.controller)
            deltaCamXPos = CamXPos() - oldCamXPos;
        if(CameraController.controller)
            oldCamXPos = CameraController.controller.transform.position.x;
        if(ourMaterial) {
            // Example: scrollSpeed 5, a 0.02 s frame and a camera move of +1 give an offset of
            // -0.1, so the texture drifts opposite to the camera.
            float offset = scrollSpeed * Time.deltaTime * -deltaCamXPos;
            var o = ourMaterial.mainTextureOffset;
            o.x += offset;
            ourMaterial.mainTextureOffset = o;
        }
    }

    public void UpdatePos() {
        if(CameraController.controller) {
            var pos = localTransform.position;
            pos.x = CamXPos();
            localTransform.position = pos;
        }
    }
}
