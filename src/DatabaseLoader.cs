using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MasterBlaster;

//---------------------------------------------------------------------------------
// DatabaseLoader
//
// Reads the text that Database.ToString writes back into a database: "Name {"
// opens a sub-database, "}" closes it, "Key = value" sets an entry. A value is a
// bool (true, false), an int, a float (with a point or exponent) or a quoted
// string. Blank lines and lines starting with // are skipped. Text it cannot read
// throws a FormatException.
//
//---------------------------------------------------------------------------------

public static class DatabaseLoader
{
	public static void LoadDatabase(Database db, string text)
	{
		Stack<Database> open = new Stack<Database>();
		open.Push(db);
		string[] lines = text.Split('\n');
		for (int n = 0; n < lines.Length; ++n)
		{
			string line = lines[n].Trim();
			if (line.Length == 0 || line.StartsWith("//"))
				continue;
			
			if (line == "}")
			{
				if (open.Count == 1)
					throw new FormatException("Unmatched } at line " + (n + 1));
				open.Pop();
			}
			else if (line.EndsWith("{"))
			{
				open.Push(open.Peek().CreateSubDB(ReadName(line.Substring(0, line.Length - 1).Trim(), n)));
			}
			else
			{
				int eq = NameEnd(line);
				if (eq < 0 || line[eq] != '=')
					throw new FormatException("Expected Key = value at line " + (n + 1));
				SetEntry(open.Peek(), ReadName(line.Substring(0, eq).Trim(), n), line.Substring(eq + 1).Trim(), n);
			}
		}
		if (open.Count != 1)
			throw new FormatException("Missing } at the end");
	}
	
	// Where a key ends: after its closing quote, or at the first =.
	static int NameEnd(string line)
	{
		int i = 0;
		if (line.StartsWith("\""))
		{
			for (i = 1; i < line.Length && line[i] != '"'; ++i)
			{
				if (line[i] == '\\')
					++i;
			}
			++i;
		}
		while (i < line.Length && line[i] != '=')
			++i;
		return (i < line.Length) ? i : -1;
	}
	
	static string ReadName(string s, int n)
	{
		if (s.Length == 0)
			throw new FormatException("Missing name at line " + (n + 1));
		return s.StartsWith("\"") ? Unquote(s, n) : s;
	}
	
	static void SetEntry(Database db, string key, string value, int n)
	{
		int i;
		float f;
		if (value == "true" || value == "false")
			db.SetBoolValue(key, value == "true");
		else if (value.StartsWith("\""))
			db.SetStringValue(key, Unquote(value, n));
		else if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
			db.SetIntValue(key, i);
		else if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
			db.SetFloatValue(key, f);
		else
			throw new FormatException("Unreadable value at line " + (n + 1) + ": " + value);
	}
	
	static string Unquote(string s, int n)
	{
		if (s.Length < 2 || !s.EndsWith("\""))
			throw new FormatException("Unclosed string at line " + (n + 1));
		StringBuilder sb = new StringBuilder();
		for (int i = 1; i < s.Length - 1; ++i)
		{
			char c = s[i];
			if (c == '\\' && i + 1 < s.Length - 1)
			{
				c = s[++i];
				c = (c == 'n') ? '\n' : (c == 'r') ? '\r' : (c == 't') ? '\t' : c;
			}
			sb.Append(c);
		}
		return sb.ToString();
	}
}
