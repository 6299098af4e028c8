/*
 * Waits one second after start, then fires both glove flash popups for the charge keys.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PopupTester : MonoBehaviour
{
    public System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(1);
        Popup.FlashGlove(PopupTest.ChargeKeys);
        Popup.FlashGloveKeys(PopupTest.ChargeKeys);
    }
}
