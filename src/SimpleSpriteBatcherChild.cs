/*
 * Pairs an object with a renderer enabled flag and the object's MeshRenderer, looked up once at
 * construction, so Apply can set that flag later.
 */
using UnityEngine;

[System.Serializable]
public class SimpleSpriteBatcherChild
{
    public GameObject obj;
    public bool enabled;
    [SerializeField]
    private Renderer renderer;
    
    public SimpleSpriteBatcherChild(GameObject o,bool e)
    {
        obj=o;
        renderer=o.GetComponent<MeshRenderer>();
        enabled=e;
    }
    
    public void Apply()
    {
        renderer.enabled=enabled;
    }

}
