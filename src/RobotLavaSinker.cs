/*
 * Makes the robot sink when this trigger loses its Autotile ground, and stops the sinking when the
 * trigger touches ground again.
 */
using System;
using UnityEngine;

[Serializable]
public class RobotLavaSinker : BasicGenericTriggerArea<Autotile>
{
	public Robot robot;

	public override void OnEnter(Autotile ground)
	{
		robot.StopSink();
	}

	public override void OnEscape(Autotile ground)
	{
		robot.Sink();
	}

	public void Start()
	{
	}
}
