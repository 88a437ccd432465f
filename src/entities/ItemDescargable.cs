/*
 * Describes one downloadable pack. Download fetches Url. Cuaderno names the saved zip and folder,
 * and DownloadsManager uses it to spot a pack that is already downloading.
 */
using UnityEngine;

public class ItemDescargableScript {

    #region Variables

    //Contenido
    private string url;
    private string cuaderno;
    //Estado
    private int estado; //0=>no descargado. 1=>descargando. 2=>es descomprimiendo. 3=>descargado correctamente. 4=>Falló al desargar/descomprimir
    /// <summary>
    /// Progreso is stored as given; nothing here ties it to Estado.
    /// </summary>
    private float progreso;

    #endregion

    #region getter && setters

    #region Contenido
	public string Url
		{
		  get { return this.url; }
		  set { this.url = value; }
		}
	public string Cuaderno
		{
		  get { return this.cuaderno; }
		  set { this.cuaderno = value; }
		}
	#endregion
	#region Estado
	public int Estado
		{
		  get { return this.estado; }
		  set { this.estado = value; }
		}
	public float Progreso
		{
		  get { return this.progreso; }
		  set { this.progreso = value; }
		}
    #endregion
    #endregion

}
