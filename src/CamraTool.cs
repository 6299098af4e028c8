/*
 * Lazily caches Camera.main and restarts its "Quake" animation from the beginning on each Shake.
 */
using System;
using UnityEngine;

public static class CamraTool {
	[NonSerialized]
	private static Camera _camera;
	public static Camera camera {
		get {
			if(!_camera)
				_camera = Camera.main;

			return _camera;
		}
	}

	public static void Shake() {
		camera.animation.Stop("Quake");
		camera.animation.Play("Quake");
	}
}
