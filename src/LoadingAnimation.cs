/*
 * Fades a spinner's material alpha along animationCurve and spins it along rotationAnimationCurve,
 * with both curves driven by real time since Start. Setting finished, or calling Stop, plays the
 * alpha curve in reverse and destroys the object once the curve's length has passed.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class LoadingAnimation : MonoBehaviour
{
	public AnimationCurve animationCurve;
	public AnimationCurve rotationAnimationCurve;
	
	float startTime;
	Material material;
	bool backwards = false;
	public bool finished;
	Transform localTransform;
	
	public void Start ()
	{
		startTime = Time.realtimeSinceStartup;
		material = renderer.material;
		localTransform = transform;
	}

	public void Stop ()
	{
		StartCoroutine( StopRoutine() );
	}
	
	public IEnumerator StopRoutine () 
	{	
		startTime = Time.realtimeSinceStartup;
		backwards = true;
		
		yield return new WaitForSeconds( animationCurve.keys[animationCurve.keys.Length-1].time );

		Destroy( gameObject );
		yield break;

	}
	
	public void Update ()
	{
	    float timeSinceStart;
	    // The backwards check stops Stop from being started again on every later frame.
	    if (finished && !backwards) Stop();
	
	    if (backwards)
        {
            // This counts down from the curve's last key. With a last key at 1.0 s, the curve is
            // sampled at 0.7 s when 0.3 s have passed since Stop.
            timeSinceStart = animationCurve.keys[animationCurve.keys.Length-1].time + startTime - Time.realtimeSinceStartup;
        }
        else
        {
            timeSinceStart = Time.realtimeSinceStartup - startTime;
        }

		float value = animationCurve.Evaluate( timeSinceStart );
		Color color = material.color;
		
		material.color = new Color( color.r, color.g, color.b, value );
		
		if (!backwards)
		{
    		localTransform.rotation = Quaternion.Euler(0, 0, rotationAnimationCurve.Evaluate(timeSinceStart));
		}
	}
}
