using MasterBlaster;

//---------------------------------------------------------------------------------
// DatabaseBool
//
// A bool value bound to a key of a database: Value reads and writes the entry.
//
//---------------------------------------------------------------------------------

public class DatabaseBool
{
	Database db;
	string name;
	bool defaultValue;
	
	public DatabaseBool(Database db, string name, bool defaultValue)
	{
		this.db = db;
		this.name = name;
		this.defaultValue = defaultValue;
	}
	
	public bool Value
	{
		get { return db.GetBoolValue(name, defaultValue); }
		set { db.SetBoolValue(name, value); }
	}
}
