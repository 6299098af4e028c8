/*
 * Pushes the button on every collision with this object's collider.
 */
using UnityEngine;

[System.Serializable]
public class PBOnCollisionEnter : PBTrigger
{
    public void OnCollisionEnter()
    {
        var pbOnCollisionEnter = this;
        pbOnCollisionEnter.PushButton();
    }
}
