/*
 * Trigger pad for a BoxBase. A Player entering while the pad is not resting plays the push
 * animation and activates the base. The pad stays locked until the base calls reset, which rewinds
 * the animation to frame 0.
 */
using System;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class BoxBaseButton : MonoBehaviour
{
	public BoxBase boxBase = default(BoxBase);

	protected exSpriteAnimation animations = default(exSpriteAnimation);

	protected bool resting = default(bool);

	public BoxBaseButton()
	{
	}

	public void reset()
	{
		animations.SetFrame("push", 0);
		animations.Stop();
		resting = false;
	}

	public void Awake()
	{
		animations = GetComponent<exSpriteAnimation>();
	}

	public void OnTriggerEnter(Collider collider)
	{
		Player player = collider.GetComponent<Player>();
		if (player && !resting)
		{
			resting = true;
			animations.Play("push");
			boxBase.activate(GetComponent<BoxBaseButton>());
		}
	}
}
