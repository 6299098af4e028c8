/*
 * Switches four pairs of left/right kill fields on and off in timed steps. Activation turns on
 * pairs one to four, one second apart. Deactivation turns them off from four back to one, two
 * seconds apart, taking six seconds in all. Both sequences run as coroutines on this behaviour.
 */
using UnityEngine;
using System.Collections;

public class NicoStageThree : SceneBehaviour
{
	public GameObject killFieldOneRight;
	public GameObject killFieldTwoRight;
	public GameObject killFieldThreeRight;
	public GameObject killFieldFourRight;
	
	public GameObject killFieldOneLeft;
	public GameObject killFieldTwoLeft;
	public GameObject killFieldThreeLeft;
	public GameObject killFieldFourLeft;
	
	
	
	public override void OnSceneExit () {
		// Stopping coroutines first keeps a running sequence from switching fields back on after
		// they are cleared below.
		StopAllCoroutines();
		killFieldFourRight.SetActive(false);
		killFieldFourLeft.SetActive(false);
		killFieldThreeRight.SetActive(false);
		killFieldThreeLeft.SetActive(false);
		killFieldTwoRight.SetActive(false);
		killFieldTwoLeft.SetActive(false);
		killFieldOneRight.SetActive(false);
		killFieldOneLeft.SetActive(false);
	}
	
	public void StageActivator(){
		StartCoroutine(StageActivate());
	}
	
	public IEnumerator StageActivate(){
		Debug.Log("Activating");
		killFieldOneRight.SetActive(true);
		killFieldOneLeft.SetActive(true);
		yield return new WaitForSeconds(1);
		killFieldTwoRight.SetActive(true);
		killFieldTwoLeft.SetActive(true);
		yield return new WaitForSeconds(1);
		killFieldThreeRight.SetActive(true);
		killFieldThreeLeft.SetActive(true);
		yield return new WaitForSeconds(1);
		killFieldFourRight.SetActive(true);
		killFieldFourLeft.SetActive(true);
	}
	
	public void StageDeactivator(){
		StartCoroutine(StageDeactivate());
	}
	
	public IEnumerator StageDeactivate(){
		killFieldFourRight.SetActive(false);
		killFieldFourLeft.SetActive(false);
		yield return new WaitForSeconds(2);
		killFieldThreeRight.SetActive(false);
		killFieldThreeLeft.SetActive(false);
		yield return new WaitForSeconds(2);
		killFieldTwoRight.SetActive(false);
		killFieldTwoLeft.SetActive(false);
		yield return new WaitForSeconds(2);
		killFieldOneRight.SetActive(false);
		killFieldOneLeft.SetActive(false);
	}
}
