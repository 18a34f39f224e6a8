using MasterBlaster;

//---------------------------------------------------------------------------------
// DatabaseFloat
//
// A float value bound to a key of a database: Value reads and writes the entry.
//
//---------------------------------------------------------------------------------

public class DatabaseFloat
{
	Database db;
	string name;
	float defaultValue;
	
	public DatabaseFloat(Database db, string name, float defaultValue)
	{
		this.db = db;
		this.name = name;
		this.defaultValue = defaultValue;
	}
	
	public float Value
	{
		get { return db.GetFloatValue(name, defaultValue); }
		set { db.SetFloatValue(name, value); }
	}
}
