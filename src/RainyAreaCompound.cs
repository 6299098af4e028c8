/*
 * Compound trigger area counterpart of RainyArea: entering turns rain on and leaving turns it off
 * for IRainAware components.
 */
using UnityEngine;

public class RainyAreaCompound : TriggerAreaCompound
{
	public RainyAreaMode mode;

	public override void OnEnter(MonoBehaviour component)
	{
		IRainAware r = null;
		// Components without IRainAware leave r null and are skipped.
		if (component is IRainAware)
		{
			r = component as IRainAware;
		}

		if (r != null)
		{
			// Audible mode updates only sound and Graphical only graphics; other modes update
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
