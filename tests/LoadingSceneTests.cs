using System.IO;
using UnityEngine;
using Xunit;

public class LoadingSceneTests : TestHost
{
    [Fact]
    public void LoadingScreenCreatesTheDatabaseAndLoadsTheLevelScreen()
    {
        var script = Make<LoadingSceneScript>("LoadingScene");
        script.loadingTxt = Make<UnityEngine.UI.Text>("loadingTxt", script.gameObject);
        script.spinner = new GameObject("spinner");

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
}
