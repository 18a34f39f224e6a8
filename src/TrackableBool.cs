using UnityEngine;

//---------------------------------------------------------------------------------
// TrackableBool
//
// A flag kept in the saved settings under its key, so it lasts across runs.
//
//---------------------------------------------------------------------------------

public class TrackableBool
{
	TrackableInt value;
	
	public TrackableBool(string key)
	{
		value = new TrackableInt(key);
	}
	
	public bool HasValue
	{
		get { return value.HasValue; }
	}
	
	public bool Value
	{
		get { return value.Value != 0; }
		set { this.value.Value = value ? 1 : 0; }
	}
}
