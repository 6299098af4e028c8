/*
 * Builds a padded touch rectangle around the object's position from its mesh corners. It then
 * polls until a shared TouchController exists and registers itself with that controller.
 * OnControllerDestroyed drops the reference and starts polling again while the object is still
 * active.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TouchButton : MonoBehaviour
{
    public Camera linkedCamera;
    
    private Vector2 _maxPointOffset;
    public Vector2 maxPointOffset { get { return _maxPointOffset; } }
    
    private Vector2 _minPointOffset;
    public Vector2 minPointOffset { get { return _minPointOffset; } }

    public bool touchExclusive = true;
    
    public float extraTouchPadding = 1f;

    protected TouchController controller;
	
	private Transform _localTransform;
	public Transform localTransform { get {
        if (!_localTransform) _localTransform = transform;
		return _localTransform;
	} }
	
	public virtual void Awake () {
        MeshFilter meshFilter = GetComponent<MeshFilter>();
		Mesh sharedMesh = null;
		if (meshFilter) sharedMesh = meshFilter.mesh;
		if (sharedMesh) {
            Vector2[] corners = new Vector2[4];
			for (int i = 0; i < 4; i++) {
                // Only the first four mesh vertices are read, each turned into world space;
                // storing the result as a Vector2 drops z.
                corners[i] = localTransform.TransformPoint(sharedMesh.vertices[i]);
			}
        
			foreach (Vector2 item in corners) {
            
				//start point
				if (item.x < localTransform.position.x && item.y < localTransform.position.y) {
                    
					// Example: a corner at (-2,-1) relative to the position, with padding 1, gives
					// a min offset of (-3,-2). A corner level with the position on either axis
					// sets neither offset.
					_minPointOffset.x = item.x - localTransform.position.x - extraTouchPadding;
					_minPointOffset.y = item.y - localTransform.position.y - extraTouchPadding;
				}
                
				//end point
				else if (item.x > localTransform.position.x && item.y > localTransform.position.y) {
                    
					_maxPointOffset.x = item.x - localTransform.position.x + extraTouchPadding;
					_maxPointOffset.y = item.y - localTransform.position.y + extraTouchPadding;                
				}
			}
		}
        StartCoroutine(LookForController());
	}
	
	public IEnumerator LookForController () {
		
		while (!TouchController.controller) {
			yield return new WaitForSeconds(0.1f);
		}

		controller = TouchController.controller;
		controller.AddButton (this);
	} 
	    
	public void OnControllerDestroyed () {
		controller = null;
		// The check is false once the component is destroyed; a coroutine cannot start on an
		// inactive object.
		if (this && gameObject.activeInHierarchy) {
			StartCoroutine(LookForController());
		}
	}
    
    public virtual void OnTouched() {
        
    }
    
}
