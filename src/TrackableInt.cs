using UnityEngine;

//---------------------------------------------------------------------------------
// TrackableInt
//
// An int kept in the saved settings under its key, so it lasts across runs.
//
//---------------------------------------------------------------------------------

public class TrackableInt
{
	string key;
	
	public TrackableInt(string key)
	{
		this.key = key;
	}
	
	public bool HasValue
	{
		get { return PlayerPrefs.HasKey(key); }
	}
	
	public int Value
	{
		get { return PlayerPrefs.GetInt(key, 0); }
		set { PlayerPrefs.SetInt(key, value); }
	}
}
