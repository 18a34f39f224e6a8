//---------------------------------------------------------------------------------
// PersistentBool
//
// A flag kept in the saved settings (PlayerPrefs) under its key, with a default
// until it is first set.
//
//---------------------------------------------------------------------------------

public class PersistentBool
{
	PersistentInt value;
	
	public PersistentBool(string key, bool defaultValue)
	{
		value = new PersistentInt(key, defaultValue ? 1 : 0);
	}
	
	public bool Value
	{
		get { return value.Value != 0; }
		set { this.value.Value = value ? 1 : 0; }
	}
}
