// Stand-in for Unity's standard-asset PostEffectsBase: the base of the newer camera post effects; nothing is drawn.
using UnityEngine;

public class PostEffectsBase : MonoBehaviour
{
}
