/*
 * A Predator variant whose animations and give-up sound depend on its variation. Each animation
 * override looks up one of six three-entry static tables by the variation's integer value. Those
 * tables are built from the named clips in SoldierAnimations, all in the Grounded space. Awake
 * adds the soldier sound config on top of the base setup, and DeathParticles spawns the configured
 * particle prefab.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Soldier : Predator
{
	public SoldierVariation variation;

	/// <summary>
	/// These static tables are shared by every soldier. Entry k is chosen when (int)variation is k,
	/// so the enum values must map to 0, 1 and 2 to reach the three clips.
	/// </summary>
	[NonSerialized]
	public static readonly Predator.Animation[] airLaunchAnimations = new Predator.Animation[3]
		{SoldierAnimations.air_launch_1, SoldierAnimations.air_launch_2, SoldierAnimations.air_launch_3};
	[NonSerialized]
	public static readonly Predator.Animation[] giveUpAnimations = new Predator.Animation[3]
		{SoldierAnimations.chase_give_up_1, SoldierAnimations.chase_give_up_2, SoldierAnimations.chase_give_up_3};
	[NonSerialized]
	public static readonly Predator.Animation[] idleAnimations = new Predator.Animation[3]
		{SoldierAnimations.idle_1, SoldierAnimations.idle_2, SoldierAnimations.idle_3};
	[NonSerialized]
	public static readonly Predator.Animation[] runAnimations = new Predator.Animation[3]
		{SoldierAnimations.run_1, SoldierAnimations.run_2, SoldierAnimations.run_3};
	[NonSerialized]
	public static readonly Predator.Animation[] stopAnimations = new Predator.Animation[3]
		{SoldierAnimations.stop_1, SoldierAnimations.stop_2, SoldierAnimations.stop_3};
	[NonSerialized]
	public static readonly Predator.Animation[] turnAnimations = new Predator.Animation[3]
		{SoldierAnimations.turn_1, SoldierAnimations.turn_2, SoldierAnimations.turn_3};
	
	public override Predator.Animation AirLaunchAnimation()
	{
		var animations = airLaunchAnimations;
		// The variation's integer value picks the entry. For example, a value of 1 selects
		// air_launch_2. The other overrides follow the same pattern with their own tables.
		return animations[RuntimeServices.NormalizeArrayIndex(animations, (int) variation)];
	}
	
	public override Predator.Animation ChaseGiveUpAnimation()
	{
		var animations = giveUpAnimations;
		return animations[RuntimeServices.NormalizeArrayIndex(animations, (int) variation)];
	}
	
	public override Predator.Animation IdleAnimation()
	{
		var animations = idleAnimations;
		return animations[RuntimeServices.NormalizeArrayIndex(animations, (int) variation)];
	}
	
	public override Predator.Animation RunAnimation()
	{
		var animations = runAnimations;
		return animations[RuntimeServices.NormalizeArrayIndex(animations, (int) variation)];
	}

	public override Predator.Animation StopAnimation()
	{
		var animations = stopAnimations;
		return animations[RuntimeServices.NormalizeArrayIndex(animations, (int) variation)];
	}

	public override Predator.Animation TurnAnimation()
	{
		var animations = turnAnimations;
		return animations[RuntimeServices.NormalizeArrayIndex(animations, (int) variation)];
	}
	
	/// <summary>
	/// Holds one Animation per clip name, all sharing the space in G, for the tables above to
	/// reference.
	/// </summary>
	public static class SoldierAnimations
	{
		[NonSerialized]
		private static Predator.AnimationSpace G = Predator.AnimationSpace.Grounded;
		[NonSerialized]
	    public static Predator.Animation air_launch_1 = new Predator.Animation { name = "air_launch_1", space = G };
	    [NonSerialized]
		public static Predator.Animation air_launch_2 = new Predator.Animation { name = "air_launch_2", space = G };
		[NonSerialized]
	    public static Predator.Animation air_launch_3 = new Predator.Animation { name = "air_launch_3", space = G };
	    [NonSerialized]
		public static Predator.Animation chase_give_up_1 = new Predator.Animation { name = "chase_give_up_1", space = G };
		[NonSerialized]
	    public static Predator.Animation chase_give_up_2 = new Predator.Animation { name = "chase_give_up_2", space = G };
		[NonSerialized]
	    public static Predator.Animation chase_give_up_3 = new Predator.Animation { name = "chase_give_up_3", space = G };
		[NonSerialized]
	    public static Predator.Animation idle_1 = new Predator.Animation { name = "idle_1", space = G };
		[NonSerialized]
	    public static Predator.Animation idle_2 = new Predator.Animation { name = "idle_2", space = G };
		[NonSerialized]
	    public static Predator.Animation idle_3 = new Predator.Animation { name = "idle_3", space = G };
		[NonSerialized]
	    public static Predator.Animation run_1 = new Predator.Animation { name = "run_1", space = G };
		[NonSerialized]
	    public static Predator.Animation run_2 = new Predator.Animation { name = "run_2", space = G };
		[NonSerialized]
	    public static Predator.Animation run_3 = new Predator.Animation { name = "run_3", space = G };
		[NonSerialized]
	    public static Predator.Animation stop_1 = new Predator.Animation { name = "stop_1", space = G };
		[NonSerialized]
	    public static Predator.Animation stop_2 = new Predator.Animation { name = "stop_2", space = G };
		[NonSerialized]
	    public static Predator.Animation stop_3 = new Predator.Animation { name = "stop_3", space = G };
		[NonSerialized]
	    public static Predator.Animation turn_1 = new Predator.Animation { name = "turn_1", space = G };
		[NonSerialized]
	    public static Predator.Animation turn_2 = new Predator.Animation { name = "turn_2", space = G };
		[NonSerialized]
	    public static Predator.Animation turn_3 = new Predator.Animation { name = "turn_3", space = G };
	}
	
	/// <summary>
	/// Each variation plays its own give-up clip. A variation other than _1, _2 or _3 plays
	/// nothing.
	/// </summary>
	public override void giveUpSound()
	{
		if(variation == SoldierVariation._1)
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.chaseGiveUp, 
				SoundPriority.NearbyObject(localTransform.position), sceneSounds);
		else if(variation == SoldierVariation._2)
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.chaseGiveUp2, 
				SoundPriority.NearbyObject(localTransform.position), sceneSounds);
		else if(variation == SoldierVariation._3)
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.chaseGiveUp3, 
				SoundPriority.NearbyObject(localTransform.position), sceneSounds);
	}

	/// <summary>
	/// The particle is spawned at the soldier's position and parented to the soldier's parent
	/// rather than to the soldier. That way it does not follow the soldier's own transform.
	/// </summary>
	public override void DeathParticles()
    {
		GameObject particle;
		particle = (GameObject)Instantiate(GameConfig.config.soldierParticles, 
			localTransform.position, Quaternion.identity);
		particle.transform.parent = transform.parent;	
	}
	
	/// <summary>
	/// Runs the base setup first and then retains the soldier sound config, which OnDestroy
	/// releases.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		localSoundConfig = SoundConfig.config.soldier;
		localSoundConfig.Retain();
	}
	
	public void OnDestroy()
	{
		localSoundConfig.Release();
	}
}
