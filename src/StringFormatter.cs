/*
 * Replaces tokens written as %key% by offering each token to a chain of parser delegates, newest
 * first, and using the first non-null answer. When the singleton is first created it registers a
 * handler for %%, so that handler is asked last. GetKey and FormatString share one StringBuilder,
 * so their calls must not overlap, including calls made from inside a parser.
 */
using System;
using UnityEngine;
using System.Text;

// Use search patters to replace %<string> in the given string with the localized version
public class StringFormatter
{
	StringBuilder sb = new StringBuilder(1024);
	private List parseList = new List();
	/// <summary>
	/// A parser returns the replacement text, or null to pass the token on.
	/// </summary>
	public delegate string ParseString(ref string key);
		
	private static StringFormatter s_formatter = null;
	public static StringFormatter Instance
	{
		get 
		{ 
			if (s_formatter == null)
			{
				s_formatter = new StringFormatter();
				// Add self
				s_formatter.AddStringParser(s_formatter.selfParse);
			}
			return s_formatter; 
		}
	}	
	
	private string selfParse(ref string key)
	{
		if (key == "%%")
		{
			Debug.Log("Looking for key in selfParse: " + key + " and converting to " + Localize.GetString("percentsymbol"));
			return Localize.GetString("percentsymbol");
		}
		
		return null;
	}
	
	class StringOwner : List.Element
	{
		public ParseString parser;
	}
	
	
	public void AddStringParser(ParseString parser)
	{				
		StringOwner so = new StringOwner();
		so.parser = parser;
		// Head insertion means a parser added later is asked before earlier ones.
		parseList.InsertHead(so);
	}
	
	public int GetNumKeyValues(ref string s)
	{
		int count = 0;
		// Counts resolvable tokens by asking for the 0th, 1st and so on until null, rescanning the
		// string each time.
		while (GetKey(count, ref s) != null)
		{
			count++;
		}
		return count;
	}
	
	/// <summary>
	/// Returns the replacement text of the n-th token that some parser resolves, not the key
	/// itself; empty %% pairs and unresolved tokens are not counted.
	/// </summary>
	public string GetKey(int n, ref string s)
	{
		sb.Length = 0;
		sb.Append(s);
		for (int i = 0; i < sb.Length; ++i)
		{
			if (sb[i] == '%')
			{
				int j = i + 1;
				for (;j < sb.Length && sb[j] != '%'; ++j);
				if (j < sb.Length && sb[j] == '%')
				{
					if (j != i+1)
					{
						// The key includes both % delimiters, as in FormatString.
						string subString = sb.ToString(i, j-i+1);
						if (parseList.ResetEnumeration())
						{
							while (parseList.NextEnumeration())
							{
								StringOwner owner = parseList.GetCurrentEnumeration() as StringOwner;
								if (owner == null)
									continue;
								string replacement = owner.parser(ref subString);
								if (replacement != null)
								{
									if (n == 0)
										return replacement;
									n--;
									break;
								}
							}
						}
					}
					// Jumping to the closing % starts the next search after this token.
					i = j;
				}
				else
				{
					// An unmatched % ends the scan.
					i = sb.Length;
				}
			}		
		}
		return null;
	}
	
	public string FormatString(string s)
	{
		return FormatString(s, null);
	}
	
	public string FormatString(string s, ParseString customParser)
	{
		// Use the baked option
		sb.Length = 0;
		sb.Append (s);
		for (int i = 0; i < sb.Length; ++i)
		{
			if (sb[i] == '%')
			{
				int j = i + 1;					
				for (;j < sb.Length && sb[j] != '%'; ++j);
				if (j < sb.Length && sb[j] == '%')
				{
					string subString = sb.ToString(i, j-i+1);
					bool foundKey = false;
					// A custom parser is asked before the registered chain.
					if (customParser != null)
					{
						string replacement = customParser(ref subString);
						if (replacement != null)
						{
							// StringBuilder.Replace swaps every copy of the token, not just this
							// one.
							sb.Replace(subString, replacement);
							i += replacement.Length - 1;
							foundKey = true;
						}
					}
					
					if (foundKey == false && parseList.ResetEnumeration())
					{
						while (parseList.NextEnumeration())
						{
							StringOwner owner = parseList.GetCurrentEnumeration() as StringOwner;
							if (owner == null)
								continue;
							string replacement = owner.parser(ref subString);
							if (replacement != null)
							{
								sb.Replace(subString, replacement);
								// The loop's ++i then stands on the first character after it.
								i += replacement.Length - 1;
								foundKey = true;
								break;
							}
						}
					}
					if (foundKey == false)
					{
						// The token is left in the output unchanged.
						Debug.LogError("Encoded key was not found. Couldn't find " + subString);
					}
				}
				else
				{
					// We have found too many key value delimiters, so lets break out
					i = sb.Length;
				}
			}			
		}
		return sb.ToString();
		
	}
}
