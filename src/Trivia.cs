/*
 * On its first Update only, sets the attached text mesh to one line of the current trivia entry,
 * or blanks it when the localized trivia count is zero.
 */
using UnityEngine;

public class Trivia : MonoBehaviour {
	public bool titleLine = false;
	public bool firstLine = true;
	
	private bool updated = false;
	
	// Update is called once per frame
	void Update () {
		
		if (updated)
			return;
		
		updated = true;
		
	    TextMesh txt = GetComponent(typeof(TextMesh)) as TextMesh;
	
		if (!txt)
		{	
			Debug.Log("No text mesh attached to trivia object");
			return;
		}
		
		int numTrivia = Localize.GetIntValue("NumTrivia");
		
		if (numTrivia == 0)
		{
			txt.text = string.Empty;
			return;
		}
		
		int id = GameState.Instance.GetTriviaID();
		
		// With ID 3 this is "Trivia3a" or "Trivia3b"; a title line looks up "Trivia3Title" but is
		// still left blank.
		string tag = "Trivia" + id + (titleLine ? "Title" : (firstLine ? "a" : "b"));
		
		string localizedText = Localize.GetString(tag);
		
		if (!titleLine)
			txt.text = localizedText;
		else
			txt.text = string.Empty;
	}
}
