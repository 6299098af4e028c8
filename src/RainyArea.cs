/*
 * Box trigger area, built on BasicRainyArea, that turns rain on for IRainAware components entering
 * it and off for ones leaving.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class RainyArea : BasicRainyArea
{
	public RainyAreaMode mode;

	public override void OnEnter(MonoBehaviour component)
	{
		IRainAware r = null;
		// Components that don't implement IRainAware are ignored.
		if (component is IRainAware)
		{
			r = component as IRainAware;
		}

		if (r != null)
		{
			// Audible mode skips graphics and Graphical mode skips sound; any other mode sets
			// both.
			if (mode != RainyAreaMode.Audible)
			{
				r.SetRainyGraphical(true);
			}
			if (mode != RainyAreaMode.Graphical)
			{
				r.SetRainyAudible(true);
			}
		}
	}

	public override void OnEscape(MonoBehaviour component)
	{
		IRainAware r = null;
		if (component is IRainAware)
		{
			r = component as IRainAware;
		}

		if (r != null)
		{
			if (mode != RainyAreaMode.Audible)
			{
				r.SetRainyGraphical(false);
			}
			if (mode != RainyAreaMode.Graphical)
			{
				r.SetRainyAudible(false);
			}
		}
	}
}
