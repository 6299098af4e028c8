/*
 * Shows the target while players occupy the area, and hides it when the last player escapes or
 * dies.
 */
using System;
using UnityEngine;

[Serializable]
public class ActivateTurret : BasicPlayerArea
{
    public GameObject target;

    public override void OnFirstPlayerEnter()
    {
        target.SetActive(true);
    }

    public override void OnLastPlayerEscaped()
    {
        target.SetActive(false);
    }
    public override void OnLastPlayerDead()
    {
        target.SetActive(false);
    }
}
