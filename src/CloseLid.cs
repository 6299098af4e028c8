/*
 * Plays the "lidClose1" animation on the assigned lid the first time a Player enters this trigger,
 * then ignores every later entry.
 */
using System;
using UnityEngine;

[Serializable]
public class CloseLid : MonoBehaviour
{
    public GameObject lid;

    private bool triggerEnabled;

    public void Awake()
    {
        triggerEnabled = true;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (triggerEnabled && other.gameObject.GetComponent<Player>())
        {
            triggerEnabled = false;
            lid.animation.Play("lidClose1");
        }
    }
}
