/*
 * On scene entry, polls every 0.2 seconds until a scene named sceneName appears in
 * Scene.allScenes, then fades the renderer's material alpha to zero. Leaving the scene stops both
 * the polling and the fade and restores full opacity.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;
[Serializable]
public class FadeIfScene : SceneBehaviour
{
    public string sceneName;
    public FadeIfScene()
    {
    }
    public void Awake()
    {
    }

    public IEnumerator LookForScene()
    {
        int attempts = 0;
        while (!SceneFound())
        {
            yield return new WaitForSeconds(0.2f);
            attempts++;
            // After 40 failed polls, about 8 seconds, it logs an error on every further poll but
            // keeps waiting.
            if (attempts > 40)
            {
                Debug.LogError("Unable to find scene " + sceneName + " after a long time, is the name correct?");
            }
        }
        StartCoroutine(Fade());
    }

    public IEnumerator Fade()
    {
        if (renderer)
        {
            var material = renderer.material;
            // Alpha drops by 0.05 every 0.05 seconds, so a fully opaque material fades in about
            // one second. The loop stops once alpha is no longer above zero.
            while (material.color.a > 0)
            {
                var alpha = material.color.a - 0.05f;
                var fadedColor = material.color;
                fadedColor.a = alpha;
                material.color = fadedColor;
                yield return new WaitForSeconds(0.05f);
            }
            yield break;
        }
        Debug.LogError("No renderer found on FadeIfScene object!");
        yield return null;
    }

    public bool SceneFound()
    {
        foreach (var scene in Scene.allScenes)
        {
            if (scene.name == this.sceneName)
            {
                return true;
            }
        }
        return false;
    }

    public override void OnSceneExit()
    {
        StopAllCoroutines();
        var alpha = 1f;
        var opaqueColor = renderer.material.color;
        opaqueColor.a = alpha;
        renderer.material.color = opaqueColor;
    }

    public override void OnSceneEnter()
    {
        StartCoroutine(LookForScene());
    }

    public override void OnSceneInit()
    {
    }
}
