/*
 * While fading is true, moves a material's alpha back and forth between lowerLimit and upperLimit
 * at fadeSpeed per second. It uses either the plain material colour or its _TintColor property.
 * Awake takes the material from a SkinnedMeshRenderer or a plain Renderer. Update adds or
 * subtracts alpha and flips direction once a limit is reached or passed.
 */
using System;
using UnityEngine;

[Serializable]
public class PharadeusPingPongFade : MonoBehaviour {
	
	public bool startOn = true;
	public float fadeSpeed = 2.0f;
	public float lowerLimit = 0f;
	public float upperLimit = 1f;
	
	public bool skinnedMeshRendererMode = false;
	public bool tintColorMode  = false;

	[HideInInspector]
	public bool fading = true;
	/// <summary>
	/// Starts false, so the first pass fades down.
	/// </summary>
	bool up = false;
	
	Material mat;
	Color col;
	

	// Use this for initialization
	public void Awake () {
		fading = startOn;
		if(skinnedMeshRendererMode){
			mat = ((SkinnedMeshRenderer)GetComponent(typeof(SkinnedMeshRenderer))).material;
		}else {
			mat = ((Renderer)GetComponent(typeof(Renderer))).material;
		}
	}
	
	// Update is called once per frame
	public void Update () {
		if(fading){
			if(up){
				if(tintColorMode){
					col = mat.GetColor("_TintColor");
					col.a += Time.deltaTime * fadeSpeed;
					mat.SetColor("_TintColor", col);
					
					// The limit can be overshot by one frame's step. At fadeSpeed 2 and 60 fps
					// that step is about 0.033.
					if(!(col.a < upperLimit)){
						up = false;
					}
				}else{
					mat.color = new Color(mat.color.r,mat.color.g,mat.color.b,mat.color.a + Time.deltaTime * fadeSpeed);
					if(!(mat.color.a < upperLimit)){
						up = false;
					}
				}
			} else{
				if(tintColorMode){
					col = mat.GetColor("_TintColor");
					col.a -= Time.deltaTime * fadeSpeed;
					mat.SetColor("_TintColor", col);
					
					if(!(col.a > lowerLimit)){
						up = true;
					}
				}else{
					mat.color = new Color(mat.color.r,mat.color.g,mat.color.b,mat.color.a - Time.deltaTime * fadeSpeed);
					if(!(mat.color.a > lowerLimit)){
						up = true;
					}
				}
			}
		}
	}
}
