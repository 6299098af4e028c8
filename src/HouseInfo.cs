/*
 * Per-house data component holding a length and an appearance frequency, plus an optional person
 * sprite that walks until it has covered its distance and then plays a dance clip. Awake negates
 * the walk speed and copies the inspector length and frequency into the properties. OnGameStart
 * switches on an optional object.
 */
using System;
using UnityEngine;
[Serializable]
public class HouseInfo : MonoBehaviour
{
    public virtual void Awake()
    {
        if (objectToTurnOffOnAwake) objectToTurnOffOnAwake.SetActive(false);
        // Runs once per instance, so a positive inspector speed moves the person toward negative
        // x.
        personMoveSpeed = -personMoveSpeed;
        // The enum's index becomes the frequency: AlmostNever is 0, up to AllTheTime at 6.
        _frequencyOfAppearance = ((int)(howOftenDoesItAppear));
        _houseLength = lengthOfHouse;
    }
    public virtual void Update()
    {
        if (movePerson && person)
        {
            float personDeltaX = personMoveSpeed * Time.deltaTime;
            person.transform.Translate(personDeltaX, 0, 0);
            personMoveDistance += personDeltaX;
            // The walk stops once the distance drops below zero. Example: distance 3 and speed 2
            // (−2 after Awake) with 0.5 s frames gives 2, 1, 0, −1, so it stops on the fourth
            // frame.
            if (!(personMoveDistance >= 0))
            {
                movePerson = false;
                person.Play("fatherSquatDance");
            }
        }
    }
    public virtual void OnGameStart()
    {
        if (objectToTurnOnWhenGameStart) objectToTurnOnWhenGameStart.SetActive(true);
    }
    /// <summary>
    /// Filled from lengthOfHouse in Awake; later changes to the field do not reach it.
    /// </summary>
    public virtual float houseLength
    {
        get
        {
            return _houseLength;
        }
        set
        {
            _houseLength = value;
        }
    }
    public virtual int frequencyOfAppearance
    {
        get
        {
            return _frequencyOfAppearance;
        }
        set
        {
            _frequencyOfAppearance = value;
        }
    }
    [Serializable]
    public enum HouseFreq
    {
        AlmostNever,
        Rare,
        NotSoOften,
        Normal,
        Often,
        Alot,
        AllTheTime,
    }
    public float lengthOfHouse;
    public HouseFreq howOftenDoesItAppear;
    public bool isHome;
    public exSpriteAnimation person;
    public float personMoveSpeed;
    public float personMoveDistance;
    public GameObject objectToTurnOffOnAwake;
    public GameObject objectToTurnOnWhenGameStart;
    /// <summary>
    /// Gates the walk in Update and is cleared when the walk ends.
    /// </summary>
    private bool movePerson;
    protected float _houseLength;
    protected int _frequencyOfAppearance;
}
