/*
 * Declares no members; the component adds nothing to MonoBehaviour.
 */
using UnityEngine;

[System.Serializable]
public class SimpleBatcherSplitterArchive : MonoBehaviour
{
}
