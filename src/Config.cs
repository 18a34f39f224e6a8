using UnityEngine;
using MasterBlaster;

//---------------------------------------------------------------------------------
// Config
//
// String tables shipped as text resources in the database format; a table that
// is not shipped is null.
//
//---------------------------------------------------------------------------------

public static class Config
{
	public static StringMapper GetStringTable(string name)
	{
		TextAsset text = Resources.Load(name, typeof(TextAsset)) as TextAsset;
		if (text == null)
			return null;
		Database table = new Database();
		DatabaseLoader.LoadDatabase(table, text.text);
		return new StringMapper(table);
	}
}
