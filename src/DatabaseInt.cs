using MasterBlaster;

//---------------------------------------------------------------------------------
// DatabaseInt
//
// A int value bound to a key of a database: Value reads and writes the entry.
//
//---------------------------------------------------------------------------------

public class DatabaseInt
{
	Database db;
	string name;
	int defaultValue;
	
	public DatabaseInt(Database db, string name, int defaultValue)
	{
		this.db = db;
		this.name = name;
		this.defaultValue = defaultValue;
	}
	
	public int Value
	{
		get { return db.GetIntValue(name, defaultValue); }
		set { db.SetIntValue(name, value); }
	}
}
