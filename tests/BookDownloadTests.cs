/*
 * Drives the level screen's download panel through downloading and opening a book and its demo.
 * The files come from zips placed with PutZip, and Shop answers the requests. Each test sets
 * itself up with FirstRun (with the user Ana or with no user), then LevelScreen and
 * age.goNivel(2), and then works through panel. The level-2 book for ES_ES is named 2_ES_ES and
 * its demo 2_ES_ES_DEMO. Recorded() is compared with the names of the downloads that completed.
 */
using System.IO;
using System.IO.Compression;
using UnityEngine;
using Xunit;

public class BookDownloadTests : MusicBookHost
{
    /// <summary>
    /// Builds a new CurrentUser on every read. Its version ES_ES is what makes level 2 resolve to
    /// the 2_ES_ES zip.
    /// </summary>
    static CurrentUser Ana { get { return new CurrentUser { name = "ana", email = "ana@example.com", pass = "clave1", version = "ES_ES" }; } }

    [Fact]
    public void LoggedInUserDownloadsTheBookAndOpensIt()
    {
        Shop();
        PutZip("2_ES_ES");
        FirstRun(Ana);
        LevelScreen();
        age.goNivel(2);
        // With a logged-in user the buy button reads "Descargar". One frame after descargar, the
        // progress panel is active and the percent text ends in " %".
        Assert.Equal("Descargar", panel.comprarBtn.text);
        panel.descargar();
        Player.Frame();
        Assert.True(panel.descarga.activeSelf);
        Assert.EndsWith(" %", panel.percentTxt.text);

        // The button turning to "Ir" marks the book as unpacked. At that point libro.pdf sits in
        // its folder, the zip has been removed and the name has been recorded.
        Assert.True(Player.RunUntil(() => panel.comprarBtn.text == "Ir", 1f));
        Assert.True(File.Exists(Path.Combine(dataPath, "2_ES_ES", "libro.pdf")));
        Assert.False(File.Exists(Path.Combine(dataPath, "2_ES_ES.zip")));
        Assert.Equal(new[] { "2_ES_ES" }, Recorded());
        // A second descargar on a book that is already downloaded does not fetch it again; it
        // switches to the viewer scene.
        panel.descargar();
        Assert.True(Player.RunUntil(() => Player.Scene == "PrinvipalViewerScene", 2f));
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void WithoutAUserBuyingOpensTheShopAndTheDemoDownloadsAndOpens()
    {
        Shop();
        PutZip("2_ES_ES_DEMO");
        FirstRun();
        LevelScreen();
        age.goNivel(2);
        // With no user, descargar opens the shop's web page instead of starting a download.
        panel.descargar();
        Assert.Equal("https://music.publisher.example/app/", Application.lastOpenedURL);

        Assert.Equal("Descargar demo", panel.demoBtn.text);
        panel.descargarDemo();
        Assert.True(Player.RunUntil(() => panel.demoBtn.text == "Ver demo", 1f));
        Assert.True(File.Exists(Path.Combine(dataPath, "2_ES_ES_DEMO", "libro.pdf")));
        Assert.Equal(new[] { "2_ES_ES_DEMO" }, Recorded());
        panel.descargarDemo();
        Assert.True(Player.RunUntil(() => Player.Scene == "PrinvipalViewerScene", 2f));
        // Opening the demo switches the active language to ES_ES_DEMO, not plain ES_ES.
        Assert.Equal("ES_ES_DEMO", GameState.Instance.ActiveUserLanguaje);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void WithoutNetworkTheNoInternetPanelShows()
    {
        // No Shop call is made here, so the download cannot reach a server. The no-internet panel
        // shows its message and no 2_ES_ES folder is created.
        FirstRun(Ana);
        LevelScreen();
        age.goNivel(2);
        panel.descargar();
        Player.Run(1f);
        Assert.True(panel.panelNoIternet.activeSelf);
        Assert.Equal("No hay conexión a internet", panel.panelNoIternetTxt.text);
        Assert.False(Directory.Exists(Path.Combine(dataPath, "2_ES_ES")));
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void FailedDownloadShowsTheErrorAndARetryDownloadsTheBook()
    {
        // Shop is up but no zip has been placed yet, so the first download fails with "Error en la
        // descarga" and records nothing. After a second the button reads "Descargar" again, and
        // the retry succeeds once PutZip has run.
        Shop();
        FirstRun(Ana);
        LevelScreen();
        age.goNivel(2);
        panel.descargar();
        Assert.True(Player.RunUntil(() => panel.panelNoIternet.activeSelf, 1f));
        Assert.Equal("Error en la descarga", panel.panelNoIternetTxt.text);
        Player.Run(1f);
        Assert.Equal("Descargar", panel.comprarBtn.text);
        Assert.Empty(Recorded());

        PutZip("2_ES_ES");
        panel.descargar();
        Assert.True(Player.RunUntil(() => panel.comprarBtn.text == "Ir", 1f));
        Assert.Equal(new[] { "2_ES_ES" }, Recorded());
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void ZipThatDoesNotUnzipIsNotRecorded()
    {
        Shop();
        PutZip("2_ES_ES");
        // Adds to the zip an entry whose path climbs out of the extraction folder with "../". The
        // server still serves the zip with a 200, but the download has to end as an error: the
        // progress panel is hidden, neither the zip nor a 2_ES_ES folder is left behind, and
        // nothing is recorded.
        using (var zip = ZipFile.Open(Path.Combine(ZipFolder, "2_ES_ES.zip"), ZipArchiveMode.Update)) zip.CreateEntry("../fuera.txt");
        FirstRun(Ana);
        LevelScreen();
        age.goNivel(2);
        panel.descargar();
        Assert.True(Player.RunUntil(() => panel.panelNoIternet.activeSelf, 1f));
        Assert.Equal(("Error en la descarga", false), (panel.panelNoIternetTxt.text, panel.descarga.activeSelf));
        Player.Run(1f);
        Assert.Contains("GET /downloads-example/andantino/2_ES_ES.zip 200", shop.Requests);
        Assert.Equal("Descargar", panel.comprarBtn.text);
        Assert.False(File.Exists(Path.Combine(dataPath, "2_ES_ES.zip")) || Directory.Exists(Path.Combine(dataPath, "2_ES_ES")));
        Assert.Empty(Recorded());
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void CleaningUpEndedDownloadsKeepsTheRunningOne()
    {
        Shop();
        PutZip("2_ES_ES");
        FirstRun(Ana);
        LevelScreen();
        age.goNivel(2);
        panel.descargar();
        // The cleanup runs while the first download is still in progress. The second descargar
        // must not start a new download, so the shop sees exactly one request for the zip.
        DownloadsManager.Instance.DeleteEndedDownloads();
        panel.descargar();
        Assert.True(Player.RunUntil(() => panel.comprarBtn.text == "Ir", 1f));
        Assert.Single(shop.Requests, r => r.Contains("2_ES_ES.zip"));
        Assert.Empty(Player.Exceptions);
    }
}
