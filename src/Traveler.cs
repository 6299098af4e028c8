using UnityEngine;

/// <summary>
/// Marks an object that moves between scenes on its own (a spawner's independents): the scene
/// area it enters adopts it, so it leaves with that scene. Its corners come from the box
/// collider, as has_verts builds them.
/// </summary>
[System.Serializable]
public class Traveler : MonoBehaviour
{
	Transform _localTransform;
	public Transform localTransform {
		get {
			if (!_localTransform)
				_localTransform = transform;
			return _localTransform;
		}
	}

	Vector2[] _verts;
	public Vector2[] verts {
		get {
			if (_verts == null) {
				BoxCollider box = GetComponent<BoxCollider>();
				if (box) {
					float half_w = box.size.x * 0.5f, half_h = box.size.y * 0.5f;
					float x = box.center.x, y = box.center.y;
					_verts = new Vector2[] {
						new Vector2(x - half_w, y - half_h),
						new Vector2(x - half_w, y + half_h),
						new Vector2(x + half_w, y + half_h),
						new Vector2(x + half_w, y - half_h)};
				} else
					_verts = MathOfPlanes.StandardSquare;
			}
			return _verts;
		}
	}
}
