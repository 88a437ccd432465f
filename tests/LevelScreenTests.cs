using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelScreenTests : MusicBookHost
{
    [Fact]
    public void ValenciaOffersItsTwoLanguagesAndTheChoiceIsSaved()
    {
        FirstRun();
        string loaded = null;
        // Captures the scene name passed to SceneLoaded, so the test can see where the language
        // choice leads.
        Player.SceneLoaded += n => loaded = n;
        // Order matters: the second image is the one tapped as Valencia below.
        var provinces = new List<GameObject> { Make<Image>("madrid").gameObject, Make<Image>("valencia").gameObject };
        // The setup sets listaProvincias before the script wakes. Build then gives every other
        // unset public object field a child named after it.
        var s = Build<LanguajeSelectorScript>("VersionesScene", x => x.listaProvincias = provinces);
        // One frame lets the script's start-up set the title and hide the back button.
        Player.Frame();
        Assert.False(s.atrasBtn.activeSelf);
        Assert.Equal("Escoge versión", s.titulo.text);

        s.tocadaValenciaProvincia(provinces[1]);
        Assert.True(s.valencianoButon.activeSelf && s.menu.activeSelf);
        Assert.False(provinces[1].GetComponent<Image>().enabled);
        Assert.Equal("Andantino", s.tituloCartela.text);
        // After the Valencia tap, this button is expected to save ES_VAL. The following frame lets
        // the switch to AgeSelectorScene happen.
        s.castBtn(null);
        Player.Frame();

        // Reads the language through a fresh DBManager rather than the script, so the check is on
        // what was stored.
        Assert.Equal("ES_VAL", new DBManager().getLanguaje());
        Assert.Equal("AgeSelectorScene", loaded);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void LevelScreenShowsTheBookAndOpensADownloadedLevelOrTheDownloadPanel()
    {
        FirstRun();
        LevelScreen();
        Assert.Equal("Elige tu versión", age.eligeVer.text);
        Assert.Equal("Iniciar sesión", age.userTxt.text);
        Assert.Equal("Tutti crescendo", age.marcaTexto.text);
        Assert.Same(age.melviraImg, age.marca.texture);
        // The level button textures must match cescendoAnd item by item, in order. Build filled
        // each of these lists with three textures.
        Assert.Equal(age.cescendoAnd, age.imagenesBotones.ConvertAll(i => i.texture));
        Assert.All(age.btnsDemo, b => Assert.True(b.activeSelf));

        // Nothing is recorded as downloaded yet, so level 2 opens the download panel, titled with
        // the book name and the level number.
        age.goNivel(2);
        Assert.True(age.downloadPanel.activeSelf);
        Assert.Equal("Tutti crescendo 2", panel.title.text);
        // Closing the panel here means the later downloadPanel check reflects only the goNivel(1)
        // call.
        panel.close();

        // The test creates both the folder and the database record for 1_ES_ES before opening
        // level 1.
        Directory.CreateDirectory(Path.Combine(dataPath, "1_ES_ES"));
        new DBManager().cuadernoDescargado("1_ES_ES", 0);
        age.goNivel(1);
        Assert.False(age.downloadPanel.activeSelf);
        Assert.True(age.spinner.activeSelf);
        // Expects the viewer scene within two seconds of play time, with level 1 then stored as
        // the active age.
        Assert.True(Player.RunUntil(() => Player.Scene == "PrinvipalViewerScene", 2f));
        Assert.Equal(1, GameState.Instance.ActiveUserAge);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void UserButtonLogsTheUserOutOrOpensTheLogIn()
    {
        FirstRun(new CurrentUser { name = "ana", email = "ana@example.com", pass = "clave1", version = "ES_ES" });
        LevelScreen();
        Assert.Equal("ana", age.userTxt.text);
        Assert.All(age.btnsDemo, b => Assert.False(b.activeSelf));

        // With a user saved, goUser logs out. The current user is cleared, the label and the demo
        // buttons come back, and the user panel stays shut.
        age.goUser();
        Assert.Null(new DBManager().getCurrentUser());
        Assert.Equal("Iniciar sesión", age.userTxt.text);
        Assert.All(age.btnsDemo, b => Assert.True(b.activeSelf));
        Assert.False(age.userPanel.activeSelf);

        // With no user left, the same button opens the log-in panel instead.
        age.goUser();
        Assert.True(age.userPanel.activeSelf);
        age.closeUser();
        Assert.False(age.userPanel.activeSelf);
        Assert.Empty(Player.Exceptions);
    }

    [Theory, InlineData(false), InlineData(true)]
    public void LogInSavesTheUserAndSaysWhetherBooksWereBought(bool bought)
    {
        Shop();
        // The purchase is registered on the shop before the log-in, which then asks the shop for
        // bought books.
        if (bought) shop.SetPurchases("ana@example.com", "2_ES_ES");
        FirstRun();
        LevelScreen();
        age.goUser();
        age.mail.text = "ana@example.com";
        age.password.text = "clave1";
        age.login();
        // The state panel closing marks the end of the log-in round trip; six seconds of play time
        // bounds it.
        Assert.True(Player.RunUntil(() => !age.userPanelState.activeSelf, 6f));

        Assert.Equal(bought ? "Sesión iniciada. Ya puedes descargar tus libros" : "Sesión iniciada. No tienes libros comprados", age.textPanelState.text);
        CurrentUser user = new DBManager().getCurrentUser();
        Assert.Equal("ana ana@example.com ES_ES", user.name + " " + user.email + " " + user.version);
        // The stored password must not contain the typed text; a null password is checked as
        // empty.
        Assert.DoesNotContain("clave1", user.pass ?? "");
        Assert.Equal("ana", age.userTxt.text);
        Assert.False(age.userPanel.activeSelf);
        Assert.All(age.btnsDemo, b => Assert.False(b.activeSelf));
        // Exactly two POSTs, in order: the user lookup, then the purchases query.
        Assert.Equal(new[] { "POST /garbenor/ getUser", "POST /garbenor/ getBooksBought" }, shop.Requests);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void UnknownUserIsToldSoAndNothingIsSaved()
    {
        Shop();
        FirstRun();
        LevelScreen();
        age.goUser();
        age.mail.text = "nadie@example.com";
        age.password.text = "clave1";
        age.login();
        Assert.True(Player.RunUntil(() => !age.userPanelState.activeSelf, 6f));

        Assert.Equal("El usuario no existe o la contraseña no es correcta", age.textPanelState.text);
        Assert.Null(new DBManager().getCurrentUser());
        Assert.Equal("Iniciar sesión", age.userTxt.text);
        Assert.True(age.userPanel.activeSelf);
        // A failed lookup stops there: no purchases query is sent.
        Assert.Equal(new[] { "POST /garbenor/ getUser" }, shop.Requests);
        Assert.Empty(Player.Exceptions);
    }
}
