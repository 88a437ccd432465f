/// <summary>
/// Holds seven settable properties, four ints and three strings, with no behaviour of its own.
/// </summary>
public class Marcadores
{
	public int usuario { get; set; }
	public string cuaderno { get; set; }
	public string ficha { get; set; }
	public int puntuacion { get; set; }
	public int level { get; set; }
	public int unit { get; set; }
	public string idioma { get; set; }
}
