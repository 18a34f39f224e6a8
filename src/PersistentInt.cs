using UnityEngine;

//---------------------------------------------------------------------------------
// PersistentInt
//
// An int kept in the saved settings (PlayerPrefs) under its key, with a default
// until it is first set.
//
//---------------------------------------------------------------------------------

public class PersistentInt
{
	string key;
	int defaultValue;
	
	public PersistentInt(string key, int defaultValue)
	{
		this.key = key;
		this.defaultValue = defaultValue;
	}
	
	public int Value
	{
		get { return PlayerPrefs.GetInt(key, defaultValue); }
		set { PlayerPrefs.SetInt(key, value); }
	}
}
