/*
 * Fills the TextMesh with the referenced translated string on Start and RedoLanguage.
 */
using UnityEngine;

public class Translator : MonoBehaviour
{	
	public T.TRef text;
	public TextMesh mesh;
			
	public void Start() {
		mesh.text = T.get_ByRef(text);
	}
	
	public void RedoLanguage() {
	    mesh.text = T.get_ByRef(text);
	}
}
