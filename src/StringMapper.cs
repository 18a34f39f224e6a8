using MasterBlaster;

//---------------------------------------------------------------------------------
// StringMapper
//
// Maps a name to the string its table holds for it; a name the table lacks maps
// to itself.
//
//---------------------------------------------------------------------------------

public class StringMapper
{
	Database table;
	
	public StringMapper(Database table)
	{
		this.table = table;
	}
	
	public string MapString(string s)
	{
		return table.GetStringValue(s, s);
	}
}
