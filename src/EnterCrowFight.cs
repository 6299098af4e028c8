/*
 * When a Player stays in this trigger, resets the crow boss and sends "Reset" to every object in
 * stuffToReset. It then ignores the trigger for 5 seconds. Unity accepts OnTriggerStay as a
 * coroutine, and the flag is cleared before waiting so later stay callbacks skip the reset.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EnterCrowFight : MonoBehaviour
{
    public Crow boss;

    public GameObject[] stuffToReset;

    private bool triggerEnabled;

    public void Awake()
    {
        triggerEnabled = true;
    }

    public void Update()
    {
    }

    public IEnumerator ResetTrigger()
    {
        yield return new WaitForSeconds(5f);
        triggerEnabled = true;
    }

    public IEnumerator OnTriggerStay(Collider other)
    {
        if (triggerEnabled && other.gameObject.GetComponent<Player>())
        {
            boss.ResetBossFight();
            {
                GameObject[] targets = stuffToReset;
                int index = 0;
                for (int count = targets.Length; index < count; index++) targets[index].SendMessage("Reset");
            }
            triggerEnabled = false;
            // Re-arms the trigger once ResetTrigger's 5 second wait ends.
            yield return StartCoroutine("ResetTrigger");
        }
    }
}
