/*
 * Row type for reading the Languaje table's text column.
 */
using SQLite4Unity3d;

public class LanguajeDatabase
{
	[PrimaryKey, AutoIncrement]
	public string name { get; set; }

	public override string ToString ()
	{
		return string.Format ("[name={0}]", name);
	}
}
