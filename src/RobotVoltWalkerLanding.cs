/*
 * Remembers a VoltWalker that enters this trigger as the robot's launch target, and clears the
 * robot's shut-down flag so a push can wake the robot again.
 */
using System;
using UnityEngine;

[Serializable]
public class RobotVoltWalkerLanding : MonoBehaviour
{
    public Robot robot;

    [NonSerialized]
    public VoltWalker voltWalker;
    
    public void OnTriggerEnter(Collider collider)
    {
        VoltWalker vw = collider.GetComponent<VoltWalker>();
        if(vw)
        {
            voltWalker = vw;
            robot.isShutDown = false;
        }
    }
}
