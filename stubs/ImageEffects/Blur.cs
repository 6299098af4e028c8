// Stand-in for Unity's standard-asset Blur image effect: a camera component the game switches on and off; nothing is drawn.
using UnityEngine;

public class Blur : MonoBehaviour
{
}
