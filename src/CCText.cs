using UnityEngine;

//---------------------------------------------------------------------------------
// CCText
//
// A text label: Text is what this object's TextMesh shows.
//
//---------------------------------------------------------------------------------

public class CCText : MonoBehaviour
{
	string text = string.Empty;
	
	public string Text
	{
		get { return text; }
		set
		{
			text = (value != null) ? value : string.Empty;
			TextMesh mesh = GetComponent(typeof(TextMesh)) as TextMesh;
			if (mesh)
				mesh.text = text;
		}
	}
}
