/*
 * Fetches textID's string through Localize.GetCustomFormattedString, using contextID and the
 * custom parser, and wraps it with TextParser when charsPerLine is positive. It then writes the
 * result to the object's TextMesh. Update checks the stored language every frame, and setting the
 * ID or the parser rebuilds the text at once.
 */
using UnityEngine;

//---------------------------------------------------------------------------------
// LocalizeText
//
// Shows the localized string of textID, its %tokens% filled, on this object's
// TextMesh, wrapped at spaces to charsPerLine when that is above 0. Rebuilt when
// the language changes.
//
//---------------------------------------------------------------------------------

public class LocalizeText : MonoBehaviour
{
	public string textID = string.Empty;
	public string contextID;
	public int charsPerLine = 0;
	
	StringFormatter.ParseString customParser;
	/// <summary>
	/// Undefined differs from Localize's English default, so the first Update builds the text.
	/// </summary>
	Localize.SupportedLanguages language = Localize.SupportedLanguages.Undefined;
	string text = string.Empty;
	int lineCount = 0;
	
	void Update()
	{
		if (language != Localize.Instance.CurrentLanguage)
			RebuildText();
	}
	
	public StringFormatter.ParseString CustomParser
	{
		get { return customParser; }
		set
		{
			customParser = value;
			RebuildText();
		}
	}
	
	public void SetTextID(string id)
	{
		SetTextID(id, null);
	}
	
	public void SetTextID(string id, string context)
	{
		textID = id;
		contextID = context;
		RebuildText();
	}
	
	public void RebuildText()
	{
		// Stored before the empty-ID check, so an object with no ID is not rebuilt every frame.
		language = Localize.Instance.CurrentLanguage;
		if (string.IsNullOrEmpty(textID))
			return;
		Text = Localize.GetCustomFormattedString(textID, contextID, customParser);
	}
	
	public string Text
	{
		get { return text; }
		set
		{
			text = (value != null) ? value : string.Empty;
			if (charsPerLine > 0)
			{
				TextParser parser = new TextParser(text, charsPerLine);
				string[] lines = new string[parser.NumLines];
				for (int i = 0; i < lines.Length; ++i)
					lines[i] = parser.GetLine(i);
				text = string.Join("\n", lines);
			}
			// Counted after wrapping; an empty text gives 0, not the 1 that Split would return.
			lineCount = (text.Length == 0) ? 0 : text.Split('\n').Length;
			
			TextMesh mesh = GetComponent(typeof(TextMesh)) as TextMesh;
			if (mesh)
				mesh.text = text;
		}
	}
	
	public int LineCount
	{
		get { return lineCount; }
	}
}
