/*
 * Plays sparks at random. SparkOn starts a loop that replays one spark every 1–4 s, loops for
 * several sparks run side by side, and StopAllSparks ends all of them.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class OrbSparkController : MonoBehaviour
{
    [NonSerialized]
    public static OrbSparkController controller;

    public exSpriteAnimation[] sparks;

    public OrbSparkController()
    {
    }

    public void Awake()
    {
        controller = this;
    }

    public void OnDestroy()
    {
        if ((UnityEngine.Object)controller == (UnityEngine.Object)this)
        {
            controller = null;
        }
    }

    public void SparkOn(int number)
    {
        // Takes a 1-based number; Boo's NormalizeArrayIndex lets a negative index count from the
        // end, so 0 becomes -1 and picks the last spark.
        StartCoroutine(RandomSpark(checked(number - 1)));
    }

    public IEnumerator RandomSpark(int number)
    {
        yield return new WaitForSeconds(1 + UnityEngine.Random.value * 3);
        this.sparks[RuntimeServices.NormalizeArrayIndex(this.sparks, number)].PlayDefault();
        StartCoroutine(RandomSpark(number));
        yield break;
    }

    public void StopAllSparks()
    {
        StopAllCoroutines();
    }
}
