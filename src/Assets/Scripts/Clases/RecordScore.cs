/// <summary>
/// Holds five settable properties, three ints and two strings, with no behaviour of its own.
/// </summary>
public class RecordScore
{
	public int UserID { get; set; }
	public string Workbook { get; set; }
	public string Sheet { get; set; }
	public int Stars { get; set; }
	public int Level { get; set; }
}
