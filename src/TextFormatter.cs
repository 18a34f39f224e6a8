/*
 * Lays localized text across a fixed set of text meshes stacked downward from the first one's
 * position. Each tag's string is wrapped by TextParser, with optional per-tag width, spacing and
 * scale, an extra gap between tags, and leftover meshes blanked. The layout is rebuilt when the
 * language changes, and trivia mode replaces the tags with a single trivia tag.
 */
using UnityEngine;

public class TextFormatter : MonoBehaviour {
	
	public TextMesh[] textList = null;
	
	// if we're just dealing with the trivia dialog
	public bool trivia = false;
	
	public string[] localizeTags;
	public float[] localizeSpacing;
	public float[] localizeScaleX;
	public float[] localizeScaleY;
	public int[] lineSpecificSpacing;
	
	public float spacingY = 1.0f;
	
	public int maxWidth = 40;
	
	private Localize.SupportedLanguages currentLanguage;
	
	// Use this for initialization
	void Start () {
		
		if (trivia)
		{
			localizeTags = new string[1];
			localizeTags[0] = "Trivia" + GameState.Instance.GetTriviaID();
		}
		
		ResolveText();
	}
	
	private void ResolveText()
	{
		currentLanguage = Localize.Instance.CurrentLanguage;
		
		if (textList.Length == 0)
			return;
		
		int t = 0;
		Vector3 position = textList[0].gameObject.transform.position;
		
		for (int i = 0; i < localizeTags.Length; i++)
		{
			if (localizeTags[i].Length == 0)
				continue;
			
			// An override sticks for later tags without their own entry, since maxWidth and
			// spacingY are fields.
			if (lineSpecificSpacing.Length > i)
				maxWidth = lineSpecificSpacing[i];
			
			TextParser parser = new TextParser( Localize.GetString(localizeTags[i]), maxWidth );
			
			// determine custom spacing
			if (localizeSpacing.Length > i)
				spacingY = localizeSpacing[i];
			
			// Stops when the meshes run out, dropping extra lines; t carries on across tags.
			for (int j = 0; j < parser.NumLines && t < textList.Length; t++, j++)
			{
				textList[t].text = parser.GetLine(j);
				
				textList[t].gameObject.transform.position = position;
				
				if (localizeScaleX.Length > i)
					textList[t].gameObject.transform.localScale = new Vector3(localizeScaleX[i], localizeScaleY[i], 1);
				
				position.y -= spacingY;
			}
			
			position.y -= spacingY;
		}
		
		// clean up unused textmeshes
		for (; t < textList.Length; t++)
			{
				textList[t].text = string.Empty;
			}
	}
	
	void Update()
	{
		if (Localize.Instance.CurrentLanguage != currentLanguage)
		{
			ResolveText();
		}
	}
}
