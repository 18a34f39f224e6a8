/*
 * Collects values as strings and joins them with '|', escaping backslash and '|', so the string
 * constructor splits them back in order. Ints and floats use the invariant culture, and floats the
 * round-trip "R" format. The Get methods share one read cursor and give 0 or "" for a missing or
 * unparsable value.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

//---------------------------------------------------------------------------------
// SerializeData
//
// Values written one after another with Set*, and read back in the same order
// with Get* from the string ToString gives. A value past the end reads as empty.
//
//---------------------------------------------------------------------------------

public class SerializeData
{
	const char separator = '|';
	List<string> values = new List<string>();
	int readIndex = 0;
	
	public SerializeData()
	{
	}
	
	public SerializeData(string s)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < s.Length; ++i)
		{
			// A backslash takes the next character literally; a lone trailing backslash is kept as
			// it is.
			if (s[i] == '\\' && i + 1 < s.Length)
				sb.Append(s[++i]);
			else if (s[i] == separator)
			{
				values.Add(sb.ToString());
				sb.Length = 0;
			}
			else
				sb.Append(s[i]);
		}
		// An empty input gives no values rather than one empty value, while "a|" still gives "a"
		// and "".
		if (s.Length > 0)
			values.Add(sb.ToString());
	}
	
	string Next()
	{
		return (readIndex < values.Count) ? values[readIndex++] : "";
	}
	
	public int GetInt()
	{
		int v;
		return int.TryParse(Next(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
	}
	
	public float GetFloat()
	{
		float v;
		return float.TryParse(Next(), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0f;
	}
	
	public string GetString()
	{
		return Next();
	}
	
	public void SetInt(int v)
	{
		values.Add(v.ToString(CultureInfo.InvariantCulture));
	}
	
	public void SetFloat(float v)
	{
		values.Add(v.ToString("R", CultureInfo.InvariantCulture));
	}
	
	public void SetString(string v)
	{
		values.Add(v ?? "");
	}
	
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < values.Count; ++i)
		{
			if (i > 0)
				sb.Append(separator);
			// Backslashes are doubled first, so the backslash added before '|' is not doubled too:
			// "a|b" becomes "a\|b".
			sb.Append(values[i].Replace("\\", "\\\\").Replace("|", "\\|"));
		}
		return sb.ToString();
	}
}
