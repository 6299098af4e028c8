/*
 * Tints a rim sprite by the parent Attractor's charge and fades its alpha in and out. Awake
 * registers it as a listener. OnChargeChange picks red for positive, blue for negative and white
 * otherwise. FadeIn and FadeOut each replace any running fade with a coroutine that eases alpha
 * toward 1 or 0, writing the tint colour every frame.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class SuitRim : MonoBehaviour, IAttractorListener {
	exSprite sprite;
	float currentVal, startTime, alpha;
	Color localColor;
	MeshRenderer localRenderer;
	
	public void Awake () {
		sprite = GetComponent<exSprite>();
		localColor = Color.white;
		localRenderer = GetComponent<MeshRenderer>();
		// Requires the parent to carry an Attractor, or this throws.
		this.transform.parent.gameObject.GetComponent<Attractor>().AddListener(this);
	}
	
	public void Start () {
		this.sprite.enabled = false;
	}
	
	public void FadeIn () {
		// Stopping first keeps a fade-in and a fade-out from both writing alpha in the same frame.
		StopAllCoroutines();
		StartCoroutine(FadeInOverTime());
	}
	
	public void FadeOut () {
		StopAllCoroutines();
		StartCoroutine(FadeOutOverTime());
	}
	
	IEnumerator FadeInOverTime () {
		this.sprite.enabled = true;
		startTime = Time.time;
		Material m = this.localRenderer.material;
		float prevAlpha = alpha;
		while(alpha < .995f) {
			// The eased fraction is 1 - 0.928^(130t) after t seconds: about 0.62 at t = 0.1 s.
			// From alpha 0, it passes .995 after roughly 0.55 s.
			alpha = Mathf.Lerp(prevAlpha, 1, 1-Mathf.Pow(.928f, (Time.time - startTime)*130f));
			m.SetColor("_TintColor",new Color(this.localColor.r, this.localColor.g, this.localColor.b, alpha));
			yield return null;
		}
	}
	
	/// <summary>
	/// The sprite is left enabled after fading out; only its alpha reaches near zero.
	/// </summary>
	IEnumerator FadeOutOverTime () {
		startTime = Time.time;
		Material m = this.localRenderer.material;
		float prevAlpha = alpha;
		while(alpha > .005f) {
			alpha = Mathf.Lerp(prevAlpha, 0, 1-Mathf.Pow(.928f, (Time.time - startTime)*130f));
			m.SetColor("_TintColor",new Color(this.localColor.r, this.localColor.g, this.localColor.b, alpha));
			yield return null;
		}
	}
	
	public void OnChargeChange (Charge old_c, Charge new_c) {
		Material m = localRenderer.material;
		if(new_c == Charge.Positive)
			localColor = Color.red;
		else if(new_c == Charge.Negative)
			localColor = new Color(0.17f, 0.54f, 0.92f, 1f);
		else 
			localColor = Color.white;
		// The current alpha is reused, so a charge change mid-fade swaps the colour without a jump
		// in opacity.
		m.SetColor("_TintColor",new Color(localColor.r, localColor.g, localColor.b, alpha));
	}
	
	public void OnChargeReset (Charge c) {
		OnChargeChange(Charge.Neutral, c);
	}
	
	public void OnChargeableChange (bool chargeable) {}

}
