using SQLite4Unity3d;

public class Marcadores
{
	public int usuario { get; set; }
	public string cuaderno { get; set; }
	public string ficha { get; set; }
	public int puntuacion { get; set; }
	public int level { get; set; }
	public int unit { get; set; }
	public string idioma { get; set; }

	public override string ToString ()
	{
		return string.Format ("[cuaderno={0}, ficha={1}, puntuacion={2}]", cuaderno, ficha, puntuacion);
	}
}
