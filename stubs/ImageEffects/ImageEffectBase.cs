// Stand-in for Unity's standard-asset ImageEffectBase: the base of a simple camera image effect; nothing is drawn.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
}
