using UnityEngine;

/// <summary>
/// Splits text into lines of about numCharsPerLine characters at spaces, since rendered width
/// cannot be measured.
/// </summary>
public class TextParser
{
	private string original;
	private string[] lines;
	private int numCharsPerLine = 20;
	
	public TextParser(string s, int lineLength)
	{
		numCharsPerLine = lineLength;
		original = s;
		StraightParseText(s);
	}

	// Because there is no easy to way to measure text size, we will estimate 
	// 20 characters
	private void StraightParseText(string original)
	{
		string s = original; // Not sure why I did this...
		
		// Count the number of lines
		int numLines = 1;
		while (s.Length > numCharsPerLine)
		{
			// First look backward
			int cut = numCharsPerLine;			
			// Searches back from the limit for a space; the character at the limit itself counts.
			for (; cut >= 0 && s[cut] != ' '; --cut);
			
			if (cut >= 0)
			{
				if (cut+1 < s.Length)
				{
					s = s.Substring(cut+1);
				}
				else
				{
					s = string.Empty;
				}
				// A cut at the last character leaves no further line.
				if (s.Length > 0)
					numLines++;
			}
			// If nothing found, then look forward;
			else
			{
				cut = numCharsPerLine;
				// When no earlier space exists, the word is kept whole and cut at the next space,
				// giving a line over the limit.
				for (; cut < s.Length && s[cut] != ' '; ++cut);
				if (cut+1 < s.Length)
				{
					s = s.Substring(cut+1);
				}
				else
				{
					s = string.Empty;
				}
				
				if (s.Length > 0)
					numLines++;
			}
		}
		
		// Now copy the string over
		lines = new string[numLines];
		int currentLine = 0;
		s = original; 
		while (s.Length > numCharsPerLine)
		{
			// First look backward
			int cut = numCharsPerLine;			
			for (; cut >= 0 && s[cut] != ' '; --cut);
			
			if (cut >= 0)
			{
				lines[currentLine] = s.Substring(0, cut);
				currentLine++;
				
				if (cut+1 < s.Length)
				{
					s = s.Substring(cut+1);
				}
				else
				{
					s = string.Empty;
				}
			}
			// If nothing found, then look forward;
			else
			{
				cut = numCharsPerLine;
				for (; cut < s.Length && s[cut] != ' '; ++cut);
				lines [currentLine] = s.Substring(0, cut);
				if (cut+1 < s.Length)
				{
					s = s.Substring(cut+1);
				}
				else
				{
					s = string.Empty;
				}
				
				if (s.Length > 0)
					currentLine++;
			}
		}
		if (s.Length > 0)
			lines[currentLine] = s;
	}
	
	public int NumLines
	{
		get 
		{ 
			if (lines != null)
				return lines.Length; 
			// Without a lines array the text is treated as one line.
			return 1;
		}
	}
	
	public string GetLine(int index)
	{
		if (lines == null)
			return original;
		if (index >= lines.Length)		
			return string.Empty;		
		return lines[index];
	}
}
