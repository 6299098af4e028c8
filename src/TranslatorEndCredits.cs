/*
 * Writes the end-credits translation for the reference into the TextMesh on Start and
 * RedoLanguage.
 */
using UnityEngine;

public class TranslatorEndCredits : MonoBehaviour
{
	public T.EndCreditsTranslation.ECRef text;
	public TextMesh mesh;
	
	public void Start() {
		mesh.text = T.get_ByRef(text);
	}
	
	public void RedoLanguage(){
    	mesh.text = T.get_ByRef(text);
	}
}
