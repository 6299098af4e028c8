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

	/// <summary>
	/// Both selectors flip out together, so the wait is the longer of the two durations.
	/// </summary>
	public float SelectorsOut()
	{
		float num = this.leftButton.OnFlipOut(false);
		float num2 = this.rightButton.OnFlipOut(false);
		float num3 = num;

		if (!(num2 <= num)) num3 = num2;

		return num3;
	}
	
	/// <summary>
	/// Both selectors flip in together, so the wait is the longer of the two durations.
	/// </summary>
	public float SelectorsInn()
	{
		float num = this.leftButton.OnFlipIn();
		float num2 = this.rightButton.OnFlipIn();
		float num3 = num;

		if (!(num2 <= num)) num3 = num2;

		return num3;
	}
	
	public override float OnFlipIn()
	{

        float num;
        // With animations off, no sound or mesh change happens and the caller waits zero seconds.
        if (!noAnimations)
        {
            SoundConfig.play(this.audioSources.GetIdle(), this.localSoundConfig.flippedIn, SoundPriority.Menu, this.sceneSounds);
            this.ourAnims.PlayAnimation(FlipInAnimation);
            // The box mesh shows while both selector meshes are hidden; they appear later through
            // SelectorsInn.
            SetMeshTo(true);
            this.leftButton.SetMeshTo(false);
            this.rightButton.SetMeshTo(false);
            // The caller waits for the length of the flip-in clip.
            num = this.regularAnims[FlipInAnimation].length;
        }
        else
        {
            num = 0;
        }

        return num;
	}
}
