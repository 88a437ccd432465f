/*
 * Wraps one SQLite connection to a database file in the app's persistent data folder. The
 * constructor opens the connection and every method shares it. CreateDatabase must run first: it
 * creates the six tables if they are missing and then seeds six default players, an active user
 * and an 'undefined' language. The other methods replace the single-row settings (current user,
 * active user, language), manage the player list, track downloaded notebook versions and store
 * per-sheet star scores. Score queries take the user, lesson and language from GameState rather
 * than from parameters, so GameState must be filled before they run.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SQLite4Unity3d;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DBManager : MonoBehaviour
{
    /// <summary>
    /// Opened once in the constructor and shared by every query below.
    /// </summary>
    private SQLiteConnection _connection;

    /// <summary>
    /// Called with new rather than attached to a GameObject, as LoadingSceneScript does. The file
    /// path is persistentDataPath joined with the fixed name from GetDatabaseName.
    /// </summary>
    public DBManager()
    {
		string databaseName = GetDatabaseName ();
		string filepath = string.Format("{0}/{1}", Application.persistentDataPath, databaseName);

        if (!File.Exists(filepath))
        {
			Debug.Log ("Database not in Persistent path");	
			Debug.Log("Database written");
        }
        // With the Create flag, SQLite makes an empty file when none exists, so the branch above
        // only logs. The tables themselves come from CreateDatabase.
        _connection = new SQLiteConnection(filepath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, false);
        Debug.Log("Final PATH: " + filepath);
    }

    private static String GetDatabaseName()
    {
        return "tempDatabase.db";
    }
		
	/// <summary>
	/// Coroutine. Each statement uses IF NOT EXISTS, so running it on every start leaves existing
	/// tables and rows alone.
	/// </summary>
	public IEnumerator CreateDatabase()
	{	
		string queryCreateCuadernoDescargado = "CREATE TABLE IF NOT EXISTS CuadernoDescargado (cuaderno TEXT, version INTEGER);";
		string queryCreateCurrentVersion = "CREATE TABLE IF NOT EXISTS CurrentUser (name TEXT, version TEXT, email TEXT ,pass TEXT);";
		string queryCreateActiveUser = "CREATE TABLE IF NOT EXISTS ActiveUser (name TEXT, identifier INTEGRER, cara INTEGRER);";
		string queryCreateUsers = "CREATE TABLE IF NOT EXISTS Users (name TEXT, identifier INTEGRER, cara INTEGRER);";
		string queryCreateLanguaje = "CREATE TABLE IF NOT EXISTS Languaje (name TEXT);";
		string queryCreateMarcadores = "CREATE TABLE IF NOT EXISTS Marcadores (usuario INTEGER, cuaderno TEXT, ficha TEXT, puntuacion INTEGER, level INTEGER, unit INTEGER, idioma TEXT);";
		
		string log = "";

		_connection.Execute (queryCreateCuadernoDescargado);
		log+= "\nTable created: queryCreateCuadernoDescargado.";
		_connection.Execute (queryCreateCurrentVersion);
		log+= "\nTable created: queryCreateCurrentVersion.";
		_connection.Execute(queryCreateActiveUser);
		log+= "\nTable created: Usuario queryCreateActiveUser.";
		_connection.Execute(queryCreateUsers);
		log+= "\nTable created: queryCreateUsers.";
		_connection.Execute(queryCreateLanguaje);
		log+= "\nTable created: queryCreateUsers.";
		_connection.Execute(queryCreateMarcadores);
		log+= "\nTable created: queryCreateMarcadores.";
		
		
		// Seeding runs only after all six CREATE statements, because createFirstUser selects from
		// Users and Languaje.
		yield return new WaitForSeconds(0.5f);

		createFirstUser();
			
			

		Debug.Log(" >>>>>>>>>> Mensaje de base de datos: "+ log);
		yield return 0;
	}

	/// <summary>
	/// Returns the last row the query yields, or null when the table is empty.
	/// </summary>
	public CurrentUser getCurrentUser()
	{
		string queryGetCurrentUser = "SELECT * FROM CurrentUser;";
		CurrentUser currentUser = null;
		foreach (CurrentUser user in _connection.Query<CurrentUser>(queryGetCurrentUser))
		{
			currentUser = user;
		}
		return currentUser;
	}
	/// <summary>
	/// Appends a row without clearing the table. quitUser empties it, and getCurrentUser reads
	/// whichever row comes last.
	/// </summary>
	public void saveUser(CurrentUser user)
	{
		string querySaveUser = "INSERT INTO CurrentUser (name,version,email,pass) VALUES" +
		                       " (?,?,?,?);";

		_connection.Execute(querySaveUser, user.name, user.version, user.email, user.pass);
		
	}

	public void quitUser()
	{
		string queryDeleteUser = "DELETE FROM CurrentUser;";
		
		_connection.Execute(queryDeleteUser);		
	}
	/// <summary>
	/// Seeds only empty tables, so repeated calls add nothing. An empty Users table gets Player 1
	/// to Player 6 with identifiers 0 to 5 and cara 1 (i = 2 gives 'Player 3' with identifier 2),
	/// plus Player 1 as the active user. An empty Languaje table gets 'undefined'.
	/// </summary>
	public void createFirstUser()
	{
		//creating users if database not created
		string queryCreateFirstUser = "SELECT * FROM Users;";
		// The rows are read as ActiveUser only to count them.
		int count = _connection.Query<ActiveUser>(queryCreateFirstUser).Count;
		
		string insertQuery = "";
		string namePlayer="";
		if(count<=0)
		{

			for (int i = 0; i < 6; i++)
			{
				namePlayer = "Player "+(i+1);
					insertQuery = "INSERT INTO Users (name,identifier,cara) VALUES" +
			                       " ('"+namePlayer+"',"+i+","+1+");";
					_connection.Execute(insertQuery);
				
			}
			
			string activeUser = "INSERT INTO ActiveUser (name,identifier,cara) VALUES"+
			                      " ('Player 1',"+0+",1);";
			_connection.Execute(activeUser);
			
			
		}
		
		//creating languaje if nor exists
		string queryCreateLanguaje = "SELECT * FROM Languaje";
		int languajeCount = _connection.Query<ActiveUser>(queryCreateLanguaje).Count;
		if(languajeCount==0)
		{
			string defaultLanguaje = "INSERT INTO Languaje (name) VALUES ('undefined');";
			_connection.Execute(defaultLanguaje);
		}
		
	}
	/// <summary>
	/// Falls back to "undefined" when the table is empty. With several rows, the last one wins.
	/// </summary>
	public string getLanguaje()
	{
		string queryGetLanguaje = "SELECT * FROM Languaje;";
		string nameLanguaje = "undefined";
		foreach (LanguajeDatabase lan in _connection.Query<LanguajeDatabase>(queryGetLanguaje))
		{
			nameLanguaje = lan.name;
			Debug.Log("langauje_"+nameLanguaje);
		}
		return nameLanguaje;
	}
	/// <summary>
	/// Deleting and then inserting leaves the table with the single value currently in
	/// GameState.ActiveUserLanguaje.
	/// </summary>
	public void updateLanguaje()
	{
		//delete Languaje
		string queryDeleteLanguaje = "DELETE FROM Languaje;";
		_connection.Execute(queryDeleteLanguaje);


		string queryLanguaje = "INSERT INTO Languaje (name) VALUES (?);";
		_connection.Execute (queryLanguaje, GameState.Instance.ActiveUserLanguaje);
		
	}
	/// <summary>
	/// After the delete and the insert, this row is the only one in ActiveUser.
	/// </summary>
	public void saveActiveUser(String name,int id,int cara)
	{
		//Primero eliminamos el usuario Activo
		string querydelete = "DELETE FROM ActiveUser;";						
		_connection.Execute (querydelete);
		
		//Ahora insertamos el nuevo usuario activo.
		string queryactiveUser = "INSERT INTO ActiveUser (name,identifier,cara) VALUES"+
			" (?,?,?);";
		
		_connection.Execute(queryactiveUser, name, id, cara);
		
		
	}

	/// <summary>
	/// Copies the last row found and pushes its identifier into GameState.ActiveUserID, which
	/// getScore and SaveRecordScore filter on. With no row it returns null and leaves ActiveUserID
	/// as it was.
	/// </summary>
	public ActiveUser GetActiveUserFromBD()
	{
		GetDatabaseName();
		string queryGetActiveUser = "SELECT * FROM ActiveUser;";
		ActiveUser actuser= null;
		
		foreach(ActiveUser user in _connection.Query<ActiveUser>(queryGetActiveUser)) {
			actuser = new ActiveUser();
			actuser.name = user.name;
			actuser.identifier = user.identifier;
			actuser.cara = user.cara;
		}

		if (actuser != null) {
			GameState.Instance.ActiveUserID = actuser.identifier;
		}
		return actuser;
	}

	/// <summary>
	/// Returns null, not an empty sequence, when there are no users, so callers must check for
	/// null.
	/// </summary>
	public IEnumerable<ActiveUser> GetUsersFromBD()
	{
		string queryGetUsers = "SELECT * FROM Users;";
		int count = _connection.Query<ActiveUser>(queryGetUsers).Count;
		if (count> 0) {
			return _connection.Query<ActiveUser>(queryGetUsers);
		} else {
			return null;
		}

	}

	/// <summary>
	/// Acts as a replace keyed on identifier: every row with that id is removed, then one new row
	/// is inserted. An unknown id simply adds a user.
	/// </summary>
	public void updateUser(String name,int id,int cara)
	{
		//Eliminar anterior user
		string querydelete = "DELETE FROM Users WHERE identifier= "+id+";";						
		_connection.Execute (querydelete);
		
		//Ahora insertamos el nuevo usuario activo.
		string querySaveUser = "INSERT INTO Users (name,identifier, cara) VALUES"+
			" (?,?,?);";
		
		_connection.Execute(querySaveUser, name, id, cara);
	}

	/// <summary>
	/// Removes only Users rows. ActiveUser and Marcadores rows for that id stay.
	/// </summary>
	public void deleteUser(int id)
	{
		//Eliminar anterior user
		string query = "DELETE FROM Users WHERE identifier= "+id+";";						
		_connection.Execute (query);

	}


	/// <summary>
	/// Records the version of a downloaded notebook and replaces any earlier entry with the same
	/// name, so one row per notebook remains.
	/// </summary>
	public void cuadernoDescargado(String cuaderno, int version)
	{
		string query = "SELECT * FROM CuadernoDescargado WHERE cuaderno=?;";
		int count = _connection.Query<CuadernoDescargado>(query, cuaderno).Count;
		if (count > 0) 
		{
			string querydelete = "DELETE FROM CuadernoDescargado WHERE cuaderno=?;";						
			_connection.Execute (querydelete, cuaderno);
		}


		string queryInsert = "INSERT INTO CuadernoDescargado (cuaderno,version) VALUES"+
			" (?,?);";
		
		// The version is bound as text. SQLite's INTEGER column affinity stores "3" as the integer
		// 3, which shouldUpdateCuaderno then compares as a number.
		_connection.Execute (queryInsert, cuaderno, version.ToString());
	}

	/// <summary>
	/// Returns false when the notebook has no stored version. Otherwise the last matching row
	/// decides, and the result is true only when its version is below the given one: stored 2
	/// against 3 gives true, stored 3 against 3 gives false.
	/// </summary>
	public bool shouldUpdateCuaderno(String cuaderno, int version)
	{
		string query = "SELECT * FROM CuadernoDescargado where cuaderno = ?;";
		if (_connection.Query<CuadernoDescargado>(query, cuaderno).Count > 0) {
			List<CuadernoDescargado> cuadernos = _connection.Query<CuadernoDescargado>(query, cuaderno);
			bool result = true;
			foreach (CuadernoDescargado cua in cuadernos) {
				if (cua.version >= version) {
					result = false;
				} else {
					result = true;
				}
			}
			return result;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Checks only whether a folder named after the notebook exists under persistentDataPath. The
	/// CuadernoDescargado table is not consulted.
	/// </summary>
	public bool isDownloadedCuaderno(String cuaderno)
	{
		if(Directory.Exists(Application.persistentDataPath + "/" + cuaderno))
		{
			return true;
		}
		return false;
	}


	/// <summary>
	/// Returns the last matching row as a fresh ActiveUser, or null if the id is unknown. Unlike
	/// GetActiveUserFromBD, it does not touch GameState.
	/// </summary>
	public ActiveUser getUsuarioInfoById(int id){

		string query = "SELECT * FROM Users WHERE identifier="+id+";";
		ActiveUser actuser= null;		
		
		foreach(ActiveUser per in _connection.Query<ActiveUser>(query)) {
			actuser = new ActiveUser();
			actuser.name = per.name;
			actuser.identifier = per.identifier;
			actuser.cara = per.cara;
		}
		
		return actuser;
	}

	/// <summary>
	/// User, level (ActiveUserAge), unit (ActiveUserLesson) and language all come from GameState.
	/// Stars stays 0 when no row matches and otherwise takes the last match.
	/// </summary>
	public RecordScore getScore (String cuaderno, String ficha)
	{
		string queryMarcadores = "SELECT * FROM Marcadores where usuario = "+GameState.Instance.ActiveUserID+" and cuaderno = ? and ficha = ? and level = "+GameState.Instance.ActiveUserAge+" and unit = "+GameState.Instance.ActiveUserLesson+" and idioma = ?;";
		List<Marcadores> boards = _connection.Query<Marcadores> (queryMarcadores, cuaderno, ficha, GameState.Instance.ActiveUserLanguaje);
		RecordScore record = new RecordScore ();
		record.UserID = GameState.Instance.ActiveUserID;
		record.Workbook = cuaderno;
		record.Sheet = ficha;
		record.Stars = 0;
		record.Level = GameState.Instance.ActiveUserAge;
		foreach (Marcadores marca in boards) {
			record.Stars = marca.puntuacion;
		}
		Debug.Log("getScore cuaderno:"+cuaderno+", ficha: "+ficha+", estrellas: "+record.Stars);
		return record;
	}

	/// <summary>
	/// Targets the active user's scores for every notebook and sheet at the current age, lesson and
	/// language.
	/// </summary>
	public void deleteREcordsUser ()
	{
		string queryMarcadores = "DELETE FROM Marcadores where usuario = "+GameState.Instance.ActiveUserID+" and level = "+GameState.Instance.ActiveUserAge+" and unit = "+GameState.Instance.ActiveUserLesson+" and idioma = ?;";
		_connection.Query<Marcadores> (queryMarcadores, GameState.Instance.ActiveUserLanguaje);

	}
	
	/// <summary>
	/// Keeps only the best score. An existing row is raised when rec.Stars is higher (stored 2, new
	/// 3 gives UPDATE and true; stored 3, new 2 gives false and no change). A missing row is
	/// inserted and returns true. User and unit come from GameState and level from rec.Level, so
	/// rec.UserID is not read.
	/// </summary>
	public bool SaveRecordScore (RecordScore rec)
	{
		//este método controla la insercion o actualizacion de los marcadores en bd local
		bool ret = false;
		string queryMarcadores = "SELECT * FROM Marcadores where usuario = "+GameState.Instance.ActiveUserID+" and cuaderno = ? and ficha = ? and level = "+rec.Level+" and unit = "+GameState.Instance.ActiveUserLesson+" and idioma = ?;";
		int count = _connection.Query<Marcadores>(queryMarcadores, rec.Workbook, rec.Sheet, GameState.Instance.ActiveUserLanguaje).Count;
		if (count> 0) {
			List<Marcadores> boards = _connection.Query<Marcadores> (queryMarcadores, rec.Workbook, rec.Sheet, GameState.Instance.ActiveUserLanguaje);
			int oldval = 0;
			foreach (Marcadores marca in boards) {
				oldval = marca.puntuacion;
			}

			if (oldval < rec.Stars) {
				string queryMarcadoresUpdate = "UPDATE Marcadores set puntuacion ="+rec.Stars+" where usuario = "+GameState.Instance.ActiveUserID+" and cuaderno =? and ficha=? and level ="+rec.Level+" and unit = "+GameState.Instance.ActiveUserLesson+" and idioma=?;";
				_connection.Execute(queryMarcadoresUpdate, rec.Workbook, rec.Sheet, GameState.Instance.ActiveUserLanguaje);
				ret = true;
			}
			
		} else {
			Debug.Log("No tiene, hay que insertar SaveRecordScore");
			//hay que insertar
			string queryMarcadoresInsert = "INSERT INTO Marcadores (usuario, cuaderno, ficha, puntuacion, level, unit, idioma) VALUES ("+GameState.Instance.ActiveUserID+",?, ?,"+rec.Stars+","+rec.Level+","+GameState.Instance.ActiveUserLesson+", ?);";
			_connection.Execute(queryMarcadoresInsert, rec.Workbook, rec.Sheet, GameState.Instance.ActiveUserLanguaje);
			ret = true;
		}
		return ret;
	}

}
