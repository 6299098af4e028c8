/*
 * Lets another component, such as an animation event on the same object, call End or EndStop on
 * the linked AnimationArea.
 */
using UnityEngine;

[System.Serializable]
public class AnimationAreaEnder : MonoBehaviour
{
	public AnimationArea animationArea;
	
	public void End ()
	{
		animationArea.End();
	}
	
	public void EndStop ()
	{
		animationArea.EndStop();
	}
}
