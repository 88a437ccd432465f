/*
 * Follows a notebook from its tile through the card selector to a sheet's viewer, checking the
 * GameState codes set along the way. A separate test checks how NotebooksController lists sheet
 * folders.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorkbookTests : ViewerHost
{
    static Texture Image(tk2dBaseSprite s) { return s.CurrentSprite.material.mainTexture; }

    [Fact]
    public void PickingANotebookAndASheetOpensTheSheetsViewer()
    {
        Sheet("C00001F01", "Seleccion", "{Cabecera:{Titulo:{ES_ES:'Animals'}}}");
        Sheet("C00001F03", "Vocabulary", "{Cabecera:{Titulo:{ES_ES:'Words'}}}");
        User();
        var tile = Make<NotebookItemController>("Notebook");
        tile.tituloCuaderno = Make<tk2dTextMesh>("title", tile.gameObject);
        tile.image = Make<tk2dSprite>("image", tile.gameObject);
        // The two sheets of one user form a single notebook, so Single succeeds.
        tile.notebook = NotebooksController.readNotebooks().Single();
        Item(tile.gameObject, tile.gameObject, "click");
        tile.StartCoroutine(tile.itemUpdate());
        Player.Frame();
        Assert.Equal("Notebook", tile.tituloCuaderno.text);
        Assert.Equal(6, Image(tile.image).width);

        // The handler is registered before the tap, because the tap loads the scene that needs an
        // SMCardsController.
        Player.SceneLoaded += scene => { if (scene == "SelectorCuadernosScene") Make<SMCardsController>("Cards"); };
        Player.Tap(tile.gameObject);
        Assert.Equal("SelectorCuadernosScene", Player.Scene);
        Assert.Equal(Code, GameState.Instance.CurrentNotebookCode);
        Player.Run(1f);

        // Cards are sorted by folder because FindObjectsOfType gives no fixed order.
        var cards = Object.FindObjectsOfType<CardItemController>().OrderBy(c => c.notebook.FolderName).ToArray();
        Assert.Equal(new[] { "ANIMALS", "WORDS" }, cards.Select(c => c.name.text));
        Assert.All(cards, c => Assert.Equal(5, Image(c.cardSprite).width));
        Assert.All(cards, c => Assert.Equal(Vector3.one, c.transform.localScale));
        Assert.Equal(2, GameState.Instance.ListCards.Count);

        // Tapping the second card's sprBackground child opens Vocabulario within a second.
        Player.Tap(cards[1].transform.Find("sprBackground").gameObject);
        Assert.True(Player.RunUntil(() => Player.Scene == "Vocabulario", 1f));
        Assert.Equal("C00001F03", GameState.Instance.CurrenCard.FolderName);
        Assert.Equal(Code, GameState.Instance.CurrentNotebookCode);
        Assert.Equal(Notebook, GameState.Instance.CurrentNotebookFolder);
        Assert.Empty(Player.Exceptions);
    }

    [Fact]
    public void TheAndroidCardListSkipsMissingSheetsAndReadsTwoDigitOnes()
    {
        Sheet("C00001F01", "Seleccion", "{}");
        Sheet("C00001F10", "Vocabulary", "{}");
        User();
        // F02 to F09 are absent, yet F01 and F10 both appear in folder order.
        var cards = NotebooksController.notebooksInWorkbooksAndroid(NotebooksController.getNotebookByID(Code));
        Assert.Equal(new[] { "C00001F01", "C00001F10" }, cards.Select(c => c.FolderName));
        Assert.Equal(new[] { "Seleccion", "Vocabulary" }, cards.Select(c => c.Type));
    }
}
