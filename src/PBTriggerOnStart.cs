/*
 * Pushes the button once in Start, after Awake has gathered the listeners.
 */
using UnityEngine;

[System.Serializable]
public class PBTriggerOnStart : PBTrigger
{
    public void Start()
    {
        var pbTriggerOnStart = this;
        pbTriggerOnStart.PushButton();
    }
}
