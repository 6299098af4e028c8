/*
 * Any number of these components on one object combine their values.
 */
using UnityEngine;

/// <summary>
/// Scrolls the texture of a game object.
/// Goes upwards on the texture if scrollSpeed is positive.
/// </summary>
[System.Serializable]
public class GroundTextureScroller : MonoBehaviour
{	
	[SerializeField]
	private float scrollSpeed = 5;
	
	
	
	public float speed{
		get { return  scrollSpeed; }
		set { 
			scrollSpeed = value;
			// Every sibling includes this value in its totals, so all of them are re-derived.
			foreach(GroundTextureScroller gts in this.gameObject.GetComponents<GroundTextureScroller>()) {
				gts.DeriveSpeedVector();
			}
		}
	}
	
	
	public enum ScrollAxis {
		X,Y
	}
	
	public float initialOffset = 0;
	
		
	public ScrollAxis axis = ScrollAxis.X;
	
	public Vector2 speedVector;
	public Vector2 offsetVector;
	
	private Vector2 originalSpeedVector;
	private Vector2 originalOffsetVector;
	

	private Vector2 cachedOffset;
	private Material localMaterial;

	public void Awake () {
		// The material instance obtained here is destroyed in OnDestroy.
		localMaterial = renderer.material;
		cachedOffset = localMaterial.mainTextureOffset;
		originalSpeedVector = speedVector;
		originalOffsetVector = offsetVector;
		DeriveSpeedVector();
	}
	
	public void DeriveSpeedVector() {
		// Starting from the Awake snapshots keeps repeated derivations from stacking sums.
		speedVector = originalSpeedVector;
		offsetVector = originalOffsetVector;
		
		// Sums every sibling's speed and initial offset, this one included, onto the axis that
		// sibling selects.
		foreach(GroundTextureScroller gts in this.gameObject.GetComponents<GroundTextureScroller>()) {
			if(gts.axis == GroundTextureScroller.ScrollAxis.X) {
				speedVector.x += gts.scrollSpeed;
				offsetVector.x += gts.initialOffset;
			} else {
				speedVector.y += gts.scrollSpeed;
				offsetVector.y += gts.initialOffset;
			}
		}
		// A zero total leaves the material's existing offset in place.
		if(offsetVector != Vector2.zero) {
			cachedOffset = offsetVector;
			localMaterial.mainTextureOffset = cachedOffset;
		}
	}
	
	
	public void OnDestroy() {
		Object.DestroyImmediate(renderer.material); 
	}
	public void Update(){
		// A speedVector of (5,0) moves the offset 0.5 units per second along x.
		cachedOffset += Time.deltaTime*0.1f * speedVector;
		localMaterial.mainTextureOffset = cachedOffset;
	}
}
