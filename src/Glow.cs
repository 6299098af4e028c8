using System;
using UnityEngine;

/// <summary>
/// The coloured halo of a charged object. Its Attractor registers it as a listener, so it takes
/// the colour of the charge, and sets alpha each physics step from the MagneticBuffer strength.
/// Nothing shows while the charge is neutral.
/// </summary>
[Serializable]
public class Glow : MonoBehaviour, IAttractorListener
{
	private Charge charge;

	private float _alpha;

	public float alpha
	{
		get { return _alpha; }
		set
		{
			_alpha = value;
			ApplyColor();
		}
	}

	public void OnChargeChange(Charge old_c, Charge new_c)
	{
		charge = new_c;
		ApplyColor();
	}

	public void OnChargeReset(Charge c)
	{
		charge = c;
		ApplyColor();
	}

	public void OnChargeableChange(bool chargeable)
	{
	}

	/// <summary>
	/// Gives the renderer a material with the glow shader, coloured for the charge of the nearest
	/// Attractor above.
	/// </summary>
	public void Refresh()
	{
		Attractor a = GetComponentInParent<Attractor>();
		if (a)
			charge = a.charge;
		if (renderer)
			renderer.sharedMaterial = new Material(ColorConfig.config.glowShader);
		ApplyColor();
	}

	private void ApplyColor()
	{
		if (!renderer)
			return;
		Color c = charge == Charge.Positive ? ColorConfig.config.positiveColor :
			charge == Charge.Negative ? ColorConfig.config.negativeColor : ColorConfig.config.neutralColor;
		c.a = charge == Charge.Neutral ? 0f : _alpha;
		renderer.material.SetColor("_TintColor", c);
	}
}
