/*
 * Plays crown-point sprite animations and, while updating is switched on, moves tempCrown each
 * frame to the centre of that sprite's renderer bounds.
 */
using UnityEngine;
using Boo.Lang;
using System.Text;

[System.Serializable]
public class CrownVisualController : MonoBehaviour 
{
	public exSpriteAnimation crownPointSprite;
	public Transform tempCrown;
	
	private bool updateCrown;
	private Renderer crownPointRenderer;

	public void Awake() 
	{
	    crownPointRenderer = crownPointSprite.GetComponent(typeof(Renderer)) as Renderer;
	}

	public void Update() 
	{
	    if (updateCrown)
	    {
	        tempCrown.position = crownPointRenderer.bounds.center;
	    }
	}
	/// <summary>
	/// Appends CrownPoints to the given name: Play("Level1") plays "Level1CrownPoints".
	/// </summary>
	public void Play(string animName)
	{
	    StringBuilder sb = new StringBuilder();
	    sb.Append(animName);
	    sb.Append("CrownPoints");
	    
	    crownPointSprite.Play(sb.ToString());
    }

	public void StartCrownUpdate()
	{
	    updateCrown = true;
	}
	
	public void StopCrownUpdate()
	{
	    updateCrown = false;
	}
}
