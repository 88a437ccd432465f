/*
 * Runs the loading scene that LoadingScene builds until it switches to AgeSelectorScene. The first
 * test checks that start-up creates the database file with language "undefined" and a default
 * active user, and copies the language into GameState. The second test empties the ActiveUser
 * table first and checks that start-up still reaches the level screen.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LoadingSceneTests : TestHost
{
    // The loading scene as the host builds it: the script with its text and spinner.
    static LoadingSceneScript LoadingScene()
    {
        var script = Make<LoadingSceneScript>("LoadingScene");
        script.loadingTxt = Make<UnityEngine.UI.Text>("loadingTxt", script.gameObject);
        script.spinner = new GameObject("spinner");
        return script;
    }

    [Fact]
    public void LoadingScreenCreatesTheDatabaseAndLoadsTheLevelScreen()
    {
        var script = LoadingScene();

        Assert.True(Player.RunUntil(() => Player.Scene == "AgeSelectorScene", 10f));

        Assert.True(File.Exists(Path.Combine(dataPath, "tempDatabase.db")));
        var db = new DBManager();
        Assert.Equal("undefined", db.getLanguaje());
        Assert.Equal("Player 1", db.GetActiveUserFromBD().name);
        Assert.Equal("undefined", GameState.Instance.ActiveUserLanguaje);
        Assert.False(GameState.Instance.HasInternet);
        Assert.Equal("Cargando...", script.loadingTxt.text);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void LoadingScreenStartsWhenTheActiveUserRowIsMissing()
    {
        var db = new DBManager();
        var create = db.CreateDatabase();
        // CreateDatabase is an enumerator. Stepping it to the end runs every step at once, without
        // a coroutine.
        while (create.MoveNext()) { }
        // Opens the file just made and deletes every ActiveUser row, so the scene starts with that
        // row missing.
        new SQLite4Unity3d.SQLiteConnection(Path.Combine(dataPath, "tempDatabase.db"), SQLite4Unity3d.SQLiteOpenFlags.ReadWrite).Execute("DELETE FROM ActiveUser;");
        LoadingScene();

        Assert.True(Player.RunUntil(() => Player.Scene == "AgeSelectorScene", 10f));
        Assert.Empty(Player.Exceptions);
    }
}
