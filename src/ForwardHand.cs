/*
 * A ChargeHand subtype with no members of its own, so it inherits all the punch behaviour
 * unchanged.
 */
using UnityEngine;

[System.Serializable]
public class ForwardHand : ChargeHand {
}
