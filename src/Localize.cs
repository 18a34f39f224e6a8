using UnityEngine;
using MasterBlaster;

//---------------------------------------------------------------------------------
// Localize
//
// Looks text up in the string tables of JOMLocalizeText.DB: one sub-database per
// language code, keys in lower case, and within it a sub-database per context
// whose keys override the language's own. A key the current language lacks comes
// from the English table, which holds every key; a key no table holds gives "".
//
//---------------------------------------------------------------------------------

public class Localize
{
	public enum SupportedLanguages
	{
		Undefined,
		English,
		French,
		German,
		Spanish,
		Italian,
		Portuguese,
		Dutch,
		Swedish,
		Chinese,
		Japanese
	}
	
	static Localize s_Instance;
	
	public static Localize Instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = new Localize();
			return s_Instance;
		}
	}
	
	public SupportedLanguages CurrentLanguage = SupportedLanguages.English;
	
	public string LanguageToLanguageCode(SupportedLanguages lang)
	{
		switch (lang)
		{
			case SupportedLanguages.French: return "fr";
			case SupportedLanguages.German: return "de";
			case SupportedLanguages.Spanish: return "es";
			case SupportedLanguages.Italian: return "it";
			case SupportedLanguages.Portuguese: return "pt";
			case SupportedLanguages.Dutch: return "nl";
			case SupportedLanguages.Swedish: return "sv";
			case SupportedLanguages.Chinese: return "zh";
			case SupportedLanguages.Japanese: return "ja";
		}
		return "en";
	}
	
	//----------------------------------------------------------------------------
	
	// The table of a language, or its sub-database of that context; null when there is none.
	static Database Table(string code, string context)
	{
		Database table = JOMLocalizeText.DB.GetSubDB(code);
		if (table != null && !string.IsNullOrEmpty(context))
			table = table.GetSubDB(context);
		return table;
	}
	
	// Null when no table holds the key: the current language's, in its context and then plain,
	// then English's the same way.
	static string Find(string key, string context)
	{
		key = key.ToLower();
		string[] codes = { Instance.LanguageToLanguageCode(Instance.CurrentLanguage), "en" };
		foreach (string code in codes)
		{
			foreach (string c in new string[] { context, null })
			{
				Database table = Table(code, c);
				string s = (table != null) ? table.GetStringValue(key, null) : null;
				if (s != null)
					return s;
			}
		}
		return null;
	}
	
	public static bool HasString(string key)
	{
		return HasString(key, null);
	}
	
	public static bool HasString(string key, string context)
	{
		return Find(key, context) != null;
	}
	
	public static string GetString(string key)
	{
		return GetString(key, null);
	}
	
	public static string GetString(string key, string context)
	{
		string s = Find(key, context);
		return (s != null) ? s : string.Empty;
	}
	
	// 0 when the key is missing or not a number.
	public static int GetIntValue(string key)
	{
		int value;
		return int.TryParse(GetString(key), out value) ? value : 0;
	}
	
	public static string FormatInt(int value)
	{
		return Utils.FormatValue(value, ",");
	}
	
	// The string with its %tokens% filled by the parsers registered with StringFormatter.
	public static string GetFormattedString(string key)
	{
		return StringFormatter.Instance.FormatString(GetString(key));
	}
	
	// As GetFormattedString, with parser tried first.
	public static string GetCustomFormattedString(string key, string context, StringFormatter.ParseString parser)
	{
		return StringFormatter.Instance.FormatString(GetString(key, context), parser);
	}
}
