/*
 * Runs the end sequence as a coroutine: four captions fade in and out in turn over the image with
 * the scene light on, then it waits for Space or Escape. Escape loads the menu scene at once,
 * while Space hides the image and light, shows the movie for 60 seconds, then loads the same menu.
 */
using UnityEngine;
using System.Collections;
	
[System.Serializable]
public class EndDemo : MonoBehaviour {
	
	public Fade text1;
	public Fade text2;
	public Fade text3;
	public Fade text4;
	public Fade image;
	public Fade Movie;
	public GameObject sceneLight;

private bool spacePushed;
private bool escapePushed;

	public IEnumerator Start () {

	text1.FadeOut();
	text2.FadeOut();
	text3.FadeOut();
	text4.FadeOut();
	Movie.FadeOut();
		
	text1.FadeInn();
	image.FadeInn();
	sceneLight.SetActive(true);
	yield return new WaitForSeconds(8);
	text1.FadeOut();
		
	yield return new WaitForSeconds(2);
	text2.FadeInn();
	yield return new WaitForSeconds(8);
	text2.FadeOut();
		
	yield return new WaitForSeconds(2);
	text3.FadeInn();
	yield return new WaitForSeconds(8);
	text3.FadeOut();
		
	yield return new WaitForSeconds(2);
	text4.FadeInn();
	yield return new WaitForSeconds(2);

while(!spacePushed && !escapePushed) {
	yield return new WaitForSeconds(0.1f);
}
if(escapePushed) {
	Application.LoadLevel("100 Menu Cutscene");
} else {
	text4.FadeOut();
	image.FadeOut();
	sceneLight.SetActive(false);
	yield return new WaitForSeconds(2);
	Movie.FadeInn();
	yield return new WaitForSeconds(60);
	
	Application.LoadLevel("100 Menu Cutscene");
	}
}

	/// <summary>
	/// The keys are latched because GetKeyDown is true for a single frame only, while Start polls
	/// them just every 0.1 seconds.
	/// </summary>
	public void Update () {
	spacePushed = spacePushed || Input.GetKeyDown(KeyCode.Space);
	escapePushed = escapePushed || Input.GetKeyDown(KeyCode.Escape);
}
	
}
