/*
 * Texture database settings asset, loaded lazily from Resources at Editor/TextureConfig and cached
 * by the static config property.
 */
using System;
using UnityEngine;

public class TextureConfig: ScriptableObject
{
		[NonSerialized]
		private static TextureConfig textureConfig;
		public static TextureConfig config { get {
					if (!textureConfig)
							textureConfig = (TextureConfig)Resources.Load("Editor/TextureConfig", typeof(TextureConfig));
					return textureConfig;
				}
		}
		
		public BasicAttractorTextureDatabase database;
		
		public TextureConfig ()
		{
				database = new BasicAttractorTextureDatabase();
		}
}
