/*
 * Fires PushButton on a collision whose relative speed is at least limitSpeed; with the default of
 * 0, every collision fires.
 */
using System;
using UnityEngine;

[Serializable]
public class PBHardImpact : PBTrigger {
  public float limitSpeed = 0.0f;

  public void OnCollisionEnter(Collision collision) {
    // Converting to Vector2 drops z, so the speed is measured in the x-y plane only.
    Vector2 velocity = collision.relativeVelocity;
    if(!(velocity.magnitude < limitSpeed)) {
      PushButton();
    }
  }
}
