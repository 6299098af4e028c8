/*
 * Runs the king's large energy attack in two timed waves. LargeEnergyAttackStart raises all three
 * emitters and starts WaveTimer. WaveTimer plays the first-wave sprites, shifts the emitters,
 * plays the second wave and then lowers the side emitters, each step after its configured delay or
 * duration. ResetFight rewinds every animation, disables all kill zones and cancels a running
 * timer.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class KingLargeEnergyAttackController : KingBossElement
{
	public King king;

	public float firstWaveDelay;

	public float firstWaveDuration;

	public float secondWaveDelay;

	public float secondWaveDuration;

	public Animation leftEmitter;

	public Animation rightEmitter;

	public Animation midEmitter;

	public exSpriteAnimation[] animationsFirstWave;

	public exSpriteAnimation[] animationsSecondWave;

	public Collider[] allKillzones;

	private float currentSpeed;

	public KingLargeEnergyAttackController()
	{
		currentSpeed = 1f;
	}

	public override void ResetFight()
	{
		int i = 0;
		exSpriteAnimation[] array = animationsFirstWave;
		while (i < array.Length)
		{
			array[i].Play("EnergyLargeAnimationReset");
			i = i + 1;
		}
		int j = 0;
		exSpriteAnimation[] array2 = animationsSecondWave;
		while (j < array2.Length)
		{
			array2[j].Play("EnergyLargeAnimationReset");
			j = j + 1;
		}
		int k = 0;
		Collider[] array3 = allKillzones;
		while (k < array3.Length)
		{
			array3[k].enabled = false;
			k = k + 1;
		}
		leftEmitter.Play("GEmitterReset");
		rightEmitter.Play("GEmitterReset");
		midEmitter.Play("GEmitterReset");
		// Stopping the coroutine here keeps a reset during an attack from starting a later wave
		// over the rewound animations.
		StopAllCoroutines();
	}

	public override void LargeEnergyAttackStart()
	{
		leftEmitter.Play("GEmitterUp");
		rightEmitter.Play("GEmitterUp");
		midEmitter.Play("GEmitterUp");
		StartCoroutine(WaveTimer());
	}

	public IEnumerator WaveTimer()
	{
		// Read once per attack: livesLeft 3 gives 1.0, 2 gives 1.1 and 1 gives 1.2, so the waves
		// animate faster as the king loses lives.
		currentSpeed = 1f + 0.1f * (float)(3 - king.livesLeft);
		yield return new WaitForSeconds(firstWaveDelay);
		int i = 0;
		exSpriteAnimation[] array = animationsFirstWave;
		while (i < array.Length)
		{
			array[i].PlayDefault();
			array[i].defaultAnimation.speed = currentSpeed;
			i = i + 1;
		}
		yield return new WaitForSeconds(firstWaveDuration);
		leftEmitter.Play("GEmitterLeftLevel2");
		rightEmitter.Play("GEmitterRightLevel2");
		midEmitter.Play("GEmitterDown");
		yield return new WaitForSeconds(secondWaveDelay);
		int j = 0;
		exSpriteAnimation[] array2 = animationsSecondWave;
		while (j < array2.Length)
		{
			array2[j].PlayDefault();
			array2[j].defaultAnimation.speed = currentSpeed;
			j = j + 1;
		}
		yield return new WaitForSeconds(secondWaveDuration);
		// The mid emitter already went down before the second wave, so only the side emitters get
		// a final state.
		leftEmitter.Play("GEmitterLeftDown");
		rightEmitter.Play("GEmitterRightDown");
	}
}
