/*
 * Each physics step sets the speed of the sprite animation that was current at Awake. The speed
 * comes from the target body's velocity times speedFactor.
 */
using System;
using UnityEngine;

[Serializable]
public class Ex2DSpeedController : MonoBehaviour
{
    public Rigidbody targetBody;

    public float speedFactor;

    exSpriteAnimation animations;

    exSpriteAnimState animationState;
    public Ex2DSpeedController()
    {
        speedFactor = 1f;
    }

    public void Awake()
    {
        var exAnim = GetComponent<exSpriteAnimation>().GetCurrentAnimation();
        animationState = exAnim;
    }

    public void FixedUpdate()
    {
        var velocity = targetBody.velocity;
        // Only the x and y velocity components are used, so motion along z does not change the
        // animation speed.
        var speed = Math.Frsqrte(velocity.x * velocity.x + velocity.y * velocity.y);
        animationState.speed = speedFactor * speed;
    }
}
