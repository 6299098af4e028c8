/*
 * Pushes the button each time this component is disabled.
 */
using UnityEngine;

[System.Serializable]
public class PBOnDisable : PBTrigger
{
    public void OnDisable()
    {
        var pbOnDisable = this;
        pbOnDisable.PushButton();
    }
}
