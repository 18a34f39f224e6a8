/*
 * Each level keeps its entries in a dictionary by key, with a list recording the order in which
 * keys were first set, and its sub-databases in a list. CreateSubDB always appends, so names may
 * repeat and GetSubDB by name finds the first. Write puts a level's entries before its
 * sub-databases, so text read back by DatabaseLoader keeps each list's order but not how entries
 * and sub-databases were interleaved.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MasterBlaster
{
	//---------------------------------------------------------------------------------
	// Database
	//
	// A named tree of sub-databases, kept in order, each with typed entries (bool,
	// int, float, string), also kept in order. ToString writes it as plain text that
	// DatabaseLoader reads back:
	//
	//	Name {
	//		Key = 12
	//		Other = "text"
	//	}
	//
	//---------------------------------------------------------------------------------
	
	public class Database
	{
		public enum SaveFlags
		{
			Default
		}
		
		/// <summary>
		/// Empty for the root; Write never writes the root's own name, only the names of its
		/// sub-databases.
		/// </summary>
		string name = string.Empty;
		List<Database> subDBs = new List<Database>();
		List<string> keys = new List<string>();
		Dictionary<string, object> values = new Dictionary<string, object>();
		
		public Database()
		{
		}
		
		public string DBName
		{
			get { return name; }
		}
		
		//----------------------------------------------------------------------------
		// Sub-databases
		//----------------------------------------------------------------------------
		
		public Database CreateSubDB(string name)
		{
			Database db = new Database();
			db.name = name;
			subDBs.Add(db);
			return db;
		}
		
		// Null when there is none of that name.
		public Database GetSubDB(string name)
		{
			foreach (Database db in subDBs)
			{
				if (db.name == name)
					return db;
			}
			return null;
		}
		
		// Null when the index is out of range.
		public Database GetSubDB(int index)
		{
			return (index >= 0 && index < subDBs.Count) ? subDBs[index] : null;
		}
		
		public int GetNumSubDB()
		{
			return subDBs.Count;
		}
		
		//----------------------------------------------------------------------------
		// Entries: a value of another type is converted where it can be, else the
		// default is given.
		//----------------------------------------------------------------------------
		
		void SetValue(string key, object value)
		{
			// A key that is set again keeps its first place in the written order.
			if (!values.ContainsKey(key))
				keys.Add(key);
			values[key] = value;
		}
		
		public bool GetBoolValue(string key, bool defaultValue)
		{
			object v;
			if (!values.TryGetValue(key, out v))
				return defaultValue;
			// A bool read from an int is true when the int is nonzero; a float or a string gives
			// the default.
			if (v is bool)
				return (bool)v;
			if (v is int)
				return (int)v != 0;
			return defaultValue;
		}
		
		public int GetIntValue(string key, int defaultValue)
		{
			object v;
			if (!values.TryGetValue(key, out v))
				return defaultValue;
			if (v is int)
				return (int)v;
			// A float is truncated toward zero: 2.9 gives 2, and -2.9 gives -2.
			if (v is float)
				return (int)(float)v;
			if (v is bool)
				return (bool)v ? 1 : 0;
			return defaultValue;
		}
		
		public float GetFloatValue(string key, float defaultValue)
		{
			object v;
			if (!values.TryGetValue(key, out v))
				return defaultValue;
			if (v is float)
				return (float)v;
			if (v is int)
				return (int)v;
			return defaultValue;
		}
		
		public string GetStringValue(string key, string defaultValue)
		{
			object v;
			if (!values.TryGetValue(key, out v))
				return defaultValue;
			// Only a string is returned; a number is not formatted as text.
			return (v is string) ? (string)v : defaultValue;
		}
		
		public void SetBoolValue(string key, bool value)
		{
			SetValue(key, value);
		}
		
		public void SetIntValue(string key, int value)
		{
			SetValue(key, value);
		}
		
		public void SetFloatValue(string key, float value)
		{
			SetValue(key, value);
		}
		
		public void SetStringValue(string key, string value)
		{
			// Null is stored as empty, so reading it back gives empty, not the caller's default.
			SetValue(key, value ?? string.Empty);
		}
		
		public void AddStringEntry(string key, string value)
		{
			SetStringValue(key, value);
		}
		
		public void AddFloatEntry(string key, float value)
		{
			SetFloatValue(key, value);
		}
		
		//----------------------------------------------------------------------------
		// Text
		//----------------------------------------------------------------------------
		
		public override string ToString()
		{
			return ToString(SaveFlags.Default);
		}
		
		/// <summary>
		/// flags does not change the output.
		/// </summary>
		public string ToString(SaveFlags flags)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, 0);
			return sb.ToString();
		}
		
		void Write(StringBuilder sb, int depth)
		{
			string indent = new string('\t', depth);
			foreach (string key in keys)
				sb.Append(indent).Append(Quote(key, false)).Append(" = ").Append(FormatValue(values[key])).Append('\n');
			// Sub-databases come after all of this level's entries and are indented one tab
			// deeper.
			foreach (Database db in subDBs)
			{
				sb.Append(indent).Append(Quote(db.name, false)).Append(" {\n");
				db.Write(sb, depth + 1);
				sb.Append(indent).Append("}\n");
			}
		}
		
		static string FormatValue(object v)
		{
			if (v is bool)
				return (bool)v ? "true" : "false";
			if (v is int)
				return ((int)v).ToString(CultureInfo.InvariantCulture);
			if (v is float)
			{
				string f = ((float)v).ToString("R", CultureInfo.InvariantCulture);
				// The round-trip text for 3f is "3", which would read back as an int, so ".0"
				// makes it "3.0"; text with a point, an exponent, NaN or Infinity already cannot
				// parse as an int.
				return (f.IndexOfAny(new char[] { '.', 'E', 'N', 'I' }) < 0) ? f + ".0" : f;
			}
			return Quote((string)v, true);
		}
		
		// Names are written bare unless they hold a character the loader reads as syntax.
		internal static string Quote(string s, bool always)
		{
			// An empty name is always quoted, so a name is never written as nothing.
			if (!always && s.Length > 0 && s.IndexOfAny(new char[] { ' ', '\t', '"', '=', '{', '}', '\\', '\n', '\r' }) < 0)
				return s;
			// Backslashes are doubled first, so the backslashes that the later escapes add are not
			// doubled again: a"b becomes "a\"b".
			return "\"" + s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "\\r").Replace("\t", "\\t") + "\"";
		}
	}
}
