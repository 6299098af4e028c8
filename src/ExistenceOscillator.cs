/*
 * Turns the object's mesh renderer and collider on for secondsOn and off for secondsOff, repeating
 * without end. The two coroutines start each other in turn, so each half of the cycle hands
 * control to the other.
 */
using System.Collections;
using System;
using UnityEngine;

[Serializable]
public class ExistenceOscillator : MonoBehaviour
{
    public float secondsOn;

    public float secondsOff;

    MeshRenderer OurRenderer;

    Collider OurCollider;
    public ExistenceOscillator()
    {
        secondsOn = 3f;
        secondsOff = 2f;
    }
    public void Start()
    {
        // The as cast gives null when the renderer is not a MeshRenderer.
        OurRenderer = GetComponent(typeof(Renderer)) as MeshRenderer;
        OurCollider = GetComponent(typeof(Collider)) as Collider;
        StartCoroutine(PopIntoExistence());
    }

    public void Update()
    {
    }

    public IEnumerator PopIntoExistence()
    {
        OurRenderer.enabled = true;
        OurCollider.enabled = true;
        yield return new WaitForSeconds(secondsOn);
        StartCoroutine(PopOutOfExistence());
        yield break;
    }

    public IEnumerator PopOutOfExistence()
    {
        OurRenderer.enabled = false;
        OurCollider.enabled = false;
        yield return new WaitForSeconds(secondsOff);
        StartCoroutine(PopIntoExistence());
        yield break;
    }
}
