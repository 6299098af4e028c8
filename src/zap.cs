/*
 * Drives a sprite effect whose animation is chosen by four Active and Forced calls, and whose
 * opacity and size jitter follow the parent's MagneticBuffer strength on each physics step. Awake
 * caches the sprite animation, the parent's buffer and the renderer, so the object needs a parent
 * that has a MagneticBuffer. ColorUpdate then reads the buffer every FixedUpdate.
 */
using System;
using UnityEngine;

[Serializable]
public class Zap : MonoBehaviour {
  protected exSpriteAnimation animations;
  protected MagneticBuffer magneticBuffer;
  protected MeshRenderer localRenderer;
  /// <summary>
  /// Set by the four play methods; forced effects get a 0.8 alpha factor instead of 0.6.
  /// </summary>
  public bool isForced;

  public void Awake() {
    animations = GetComponent<exSpriteAnimation>();
    magneticBuffer = transform.parent.gameObject.GetComponent<MagneticBuffer>();
    localRenderer = GetComponent<MeshRenderer>();
  }
  
  public void ActivePositive() {
    isForced = false;
    animations.Play("active_positive");
  }
  
  public void ActiveNegative() {
    isForced = false;
    animations.Play("active_negative");
  }
  
  public void ForcedPositive() {
    isForced = true;
    animations.Play("forced_positive");
  }
  
  public void ForcedNegative() {
    isForced = true;
    animations.Play("forced_negative");
  }
  
  public void FixedUpdate() {
    ColorUpdate();
  }
  
  public void ColorUpdate() {
    // Strength is raised to the power 2.5 and floored at 0.1: for example, strength 1 gives 1 ×
    // 0.6 = 0.6 alpha when not forced and 0.8 when forced.
    float coefficient = Mathf.Max(0.1f, Mathf.Pow(magneticBuffer.Strength(), 2.5f));
    coefficient *= (!isForced) ? 0.6f : 0.8f;
    localRenderer.material.SetColor("_TintColor",
        new Color(1f, 1f, 1f, coefficient));
    // The jitter range is a tenth of the alpha, so at alpha 0.6 each axis scale is drawn from 0.94
    // to 1.06 on every physics step.
    float scaleCoefficent = 0.1f;
    scaleCoefficent *= coefficient;
    Vector3 scale = transform.localScale;
    scale.x = UnityEngine.Random.Range(1f - scaleCoefficent,
        1f + scaleCoefficent);
    transform.localScale = scale;
    // Reading localScale again after the write keeps the new x while y is randomised.
    scale = transform.localScale;
    scale.y = UnityEngine.Random.Range(1f - scaleCoefficent,
        1f + scaleCoefficent);
    transform.localScale = scale;
  }
}
