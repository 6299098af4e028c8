/*
 * Decides whether a child object can be batched, returning Main if it can and None otherwise.
 */
using UnityEngine;

[System.Serializable]
public class SimpleSpriteBatcherObjectChecker :MonoBehaviour
{

    public static SimpleChildBatchType GetChildBatchType(Shader mainShader, GameObject child, bool checkShader, bool allowAutotiles)
    {
        MeshRenderer r=child.GetComponent<MeshRenderer>();
        MeshFilter f=child.GetComponent<MeshFilter>();
        Material cm=null;
        if (r) cm=r.sharedMaterial;
        MonoBehaviour b=child.GetComponent<MonoBehaviour>();
        ParticleAnimator pa=child.GetComponent<ParticleAnimator>(); // No animations!
        // Requires an enabled renderer, a shared material with a main texture, and a mesh filter.
        if (cm && cm.mainTexture && r.enabled && f)
        {
            // A MonoBehaviour disqualifies the object unless autotiles are allowed and the first
            // one found is an Autotile; a particle animator also disqualifies it, and with
            // checkShader set the material's shader must equal mainShader.
            if (!b || (allowAutotiles && (b is Autotile)))
                if (!pa)
                    if (!checkShader || cm.shader == mainShader)
                        return SimpleChildBatchType.Main;
        }
        return SimpleChildBatchType.None;

    }
}
