/*
 * A button with left and right selectors: it flips itself in with both selectors hidden, and it
 * flips the selectors out or in together, returning the duration of the longer of the pair.
 */
using System;
using UnityEngine;

[Serializable]
public class TeslaGUISelectionBox : TeslaGUIButton
{
	public TeslaGUIElement leftButton;
	public TeslaGUIElement rightButton;
	
	public TeslaGUISelectionBox()
	{
	}

	public float SelectorsOut()
	{
		float leftDuration = this.leftButton.OnFlipOut(false);
		float rightDuration = this.rightButton.OnFlipOut(false);
		float longerDuration = leftDuration;

		// Keeps the larger duration: left 0.4 and right 0.6 gives 0.6, and equal values keep the
		// left one.
		if (!(rightDuration <= leftDuration)) longerDuration = rightDuration;

		return longerDuration;
	}
	
	public float SelectorsInn()
	{
		float leftDuration = this.leftButton.OnFlipIn();
		float rightDuration = this.rightButton.OnFlipIn();
		float longerDuration = leftDuration;

		if (!(rightDuration <= leftDuration)) longerDuration = rightDuration;

		return longerDuration;
	}
	
	public override float OnFlipIn()
	{

        float flipInLength;
        // With noAnimations set, there is no sound, animation or mesh change, and the flip takes
        // zero time.
        if (!noAnimations)
        {
            SoundConfig.play(this.audioSources.GetIdle(), this.localSoundConfig.flippedIn, SoundPriority.Menu, this.sceneSounds);
            this.ourAnims.PlayAnimation(FlipInAnimation);
            SetMeshTo(true);
            this.leftButton.SetMeshTo(false);
            this.rightButton.SetMeshTo(false);
            flipInLength = this.regularAnims[FlipInAnimation].length;
        }
        else
        {
            flipInLength = 0;
        }

        return flipInLength;
	}
}
