/*
 * Fades a renderer's material alpha in from 0 to 1 over fadeInSeconds when the fight starts. It
 * fades back out over fadeOutSeconds on KingDead, or on CrownPickedUp instead for the treasure
 * variant. Update advances whichever of fade and fadeOut is set, and each event clears the other
 * flag.
 */
using System;
using UnityEngine;

[Serializable]
public class KingBossBlackout : KingBossElement
{
	public float fadeInSeconds;

	public float fadeOutSeconds;

	public bool isTreasureBlackout;

	private Material currentMat;

	private float currentAlpha;

	private bool fade;

	private bool fadeOut;

	public KingBossBlackout()
	{
		this.fadeInSeconds = 2f;
		this.fadeOutSeconds = 2f;
		this.currentAlpha = 1f;
	}

	public virtual void Awake()
	{
		// Renderer.material returns this renderer's own material instance, so the alpha changes
		// don't touch the shared asset.
		this.currentMat = base.GetComponent<Renderer>().material;
	}

	public override void ResetFight()
	{
		this.fade = false;
		this.fadeOut = false;
		this.currentAlpha = 0;
		this.SetAlpha(0);
	}

	public override void StartFight()
	{
		this.currentAlpha = 0;
		this.fade = true;
		this.fadeOut = false;
	}

	public override void KingDead()
	{
		if (!this.isTreasureBlackout)
		{
			this.currentAlpha = 1f;
			this.fadeOut = true;
			this.fade = false;
		}
	}

	public override void CrownPickedUp()
	{
		if (this.isTreasureBlackout)
		{
			this.currentAlpha = 1f;
			this.fadeOut = true;
			this.fade = false;
		}
	}

	public virtual void Update()
	{
		if (this.fade)
		{
			// Example: with 2 s, alpha rises by 0.5 per second; the last step can pass 1 (or pass
			// 0 below) before the flag clears.
			this.currentAlpha += Time.deltaTime / this.fadeInSeconds;
			this.SetAlpha(this.currentAlpha);
			if (!(this.currentAlpha < 1f))
			{
				this.fade = false;
			}
		}
		if (this.fadeOut)
		{
			this.currentAlpha -= Time.deltaTime / this.fadeOutSeconds;
			this.SetAlpha(this.currentAlpha);
			if (!(this.currentAlpha > 0))
			{
				this.fadeOut = false;
			}
		}
	}

	public virtual void SetAlpha(float val)
	{
		Color color = this.currentMat.color;
		color.a = val;
		this.currentMat.color = color;
	}
}
