/*
 * Adds nothing to ChargeHand; it is a separate type that keeps the inherited behaviour unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class UpHand : ChargeHand {
}
