using MasterBlaster;

//---------------------------------------------------------------------------------
// DatabaseString
//
// A string value bound to a key of a database: Value reads and writes the entry.
//
//---------------------------------------------------------------------------------

public class DatabaseString
{
	Database db;
	string name;
	string defaultValue;
	
	public DatabaseString(Database db, string name, string defaultValue)
	{
		this.db = db;
		this.name = name;
		this.defaultValue = defaultValue;
	}
	
	public string Value
	{
		get { return db.GetStringValue(name, defaultValue); }
		set { db.SetStringValue(name, value); }
	}
}
