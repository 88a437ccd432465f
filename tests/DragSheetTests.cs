/*
 * Drives drag-and-drop and puzzle sheets through SeleccionArrastreScript. Sheet writes the sheet
 * JSON, Viewer builds the controller, and Counter and CloseInfoBox bring it to its first page. The
 * pieces are then moved with Player pointer calls. Each test finds containers, draggables and
 * buttons in the page's lists, drops pieces, and checks positions, sounds, Fails and
 * SuccessCounter. It ends with AssertSplash, which checks the message and the stars saved after
 * those fails.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Drag and drop ("Arrastre") and puzzle sheets, scene Arrastre with SeleccionArrastreScript.</summary>
public class DragSheetTests : ActivityHost
{
    /// <summary>
    /// Two boxes: c1 at (100,100) and c2 at (200,100), both with initialZ 1, which the first test
    /// expects to become world z -1.
    /// </summary>
    const string Boxes = "ContainerElements:[{containerId:'c1',imageName:'box1.png',initialX:100,initialY:100,initialZ:1},{containerId:'c2',imageName:'box2.png',initialX:200,initialY:100,initialZ:1}]";

    /// <summary>
    /// Presses on the piece, holds it over the target for 0.2 s, releases it there, and runs 0.6 s
    /// more before the caller asserts.
    /// </summary>
    static void Drag(GameObject piece, Vector3 to)
    {
        Player.Press(piece);
        Player.Move(to);
        Player.Run(0.2f);
        Player.Release(to);
        Player.Run(0.6f);
    }

    [Fact]
    public void PiecesDroppedOnTheirBoxesStayThereAndTheFailsGiveTheStars()
    {
        // cat accepts c1 and has a success image, dog accepts c2, and sun lists no containerIds,
        // so no box takes it.
        Sheet("C00001F01", "Arrastre", "{Pages:{1:{" + Boxes + ",DraggableElements:["
            + "{imageName:'cat.png',succesImageName:'catok.png',containerIds:['c1'],initialX:100,initialY:300},"
            + "{imageName:'dog.png',containerIds:['c2'],initialX:200,initialY:300},{imageName:'sun.png',initialX:300,initialY:300}]}}}");
        var v = Viewer<SeleccionArrastreScript>("SeleccionArrastreController");
        Counter(v);
        CloseInfoBox(v);
        var page = v.getListAvalaiblePages()[0];
        GameObject c1 = page.ListContainersPrefabs[0], c2 = page.ListContainersPrefabs[1];
        GameObject cat = Element(page.ListDraggablesPrefabs, "cat"), dog = Element(page.ListDraggablesPrefabs, "dog"), sun = Element(page.ListDraggablesPrefabs, "sun");
        Assert.Equal(new Vector3(200, 100, -1), c2.transform.position);
        Assert.Equal(new Vector3(100, 300, 0), cat.transform.position);

        // Dropping sun on c1 counts a fail, plays the fail sound and sends sun back to where it
        // started.
        Drag(sun, c1.transform.position);
        Assert.Equal(1, page.Fails);
        Assert.True(v.audioSourceFail.isPlaying);
        Assert.Equal(new Vector3(300, 300, 0), sun.transform.position);

        // A drop on empty space plays the bounce sound and sends cat home, but does not count a
        // fail.
        Drag(cat, new Vector3(500, 500, 0));
        Assert.True(v.audioSourceBounce.isPlaying);
        Assert.Equal(new Vector3(100, 300, 0), cat.transform.position);
        Assert.Equal(1, page.Fails);

        // Held 4 px off c1, cat is already drawn at c1's x and y before release. On release it
        // swaps to catok, plays the success sound and disables its tk2dUIItem, so it cannot be
        // dragged again.
        Player.Press(cat);
        Player.Move(c1.transform.position + new Vector3(4, 4, 0));
        Player.Run(0.2f);
        Assert.Equal(new Vector2(100, 100), (Vector2)cat.transform.position);
        Player.Release(cat);
        Assert.Equal("catok", Sprite(cat));
        Assert.True(v.audioSourceSuccess.isPlaying);
        Assert.False(cat.GetComponent<tk2dUIItem>().enabled);
        Assert.Equal(1, page.SuccessCounter);

        Drag(dog, c2.transform.position);
        Assert.Equal(new Vector2(200, 100), (Vector2)dog.transform.position);
        // One fail on this sheet gives "¡BIEN HECHO!" with 2 stars.
        AssertSplash("¡BIEN HECHO!", 2);
    }

    [Fact]
    public void ACarouselShowsOnePieceAtATimeAndAWrongDropLeavesACopy()
    {
        // Both pieces start at (150,300) in a carousel. The next and prev buttons step it through
        // actionsButton Forward and Backward aimed at 'arrastrable'.
        Sheet("C00001F01", "Arrastre", "{draggablesCarousel:true,errorEnabled:true,containersConsumibles:true,Pages:{1:{" + Boxes + ",DraggableElements:["
            + "{imageName:'cat.png',containerIds:['c1'],initialX:150,initialY:300},{imageName:'dog.png',containerIds:['c2'],initialX:150,initialY:300}],"
            + "ButtonElements:[{imageName:'next.png',actionsButton:['Forward'],txtActionValue:'arrastrable',initialX:300,initialY:300},"
            + "{imageName:'prev.png',actionsButton:['Backward'],txtActionValue:'arrastrable',initialX:0,initialY:300}]}}}");
        var v = Viewer<SeleccionArrastreScript>("SeleccionArrastreController");
        Counter(v);
        CloseInfoBox(v);
        var page = v.getListAvalaiblePages()[0];
        GameObject cat = page.ListDraggablesPrefabs[0], dog = page.ListDraggablesPrefabs[1];
        GameObject next = Element(page.ListButtonsPrefabs, "next"), prev = Element(page.ListButtonsPrefabs, "prev");
        // Exactly one piece is shown at a time.
        Assert.True(cat.activeSelf != dog.activeSelf);
        if (dog.activeSelf) Player.Tap(next); // the carousel starts at any of its pieces
        Assert.True(cat.activeSelf);
        Assert.False(dog.activeSelf);
        Player.Tap(next);
        Assert.False(cat.activeSelf);
        Assert.True(dog.activeSelf);
        Player.Tap(prev);
        Assert.True(cat.activeSelf);

        // cat dropped on c2 counts a fail and returns to (150,300). A disabled copy stays on c2,
        // found as the one DraggableScript that is neither cat nor dog.
        Drag(cat, page.ListContainersPrefabs[1].transform.position);
        Assert.Equal(1, page.Fails);
        Assert.Equal(new Vector3(150, 300, 0), cat.transform.position);
        var copy = cat.transform.parent.GetComponentsInChildren<DraggableScript>().Single(d => d.gameObject != cat && d.gameObject != dog);
        Assert.Equal(new Vector2(200, 100), (Vector2)copy.transform.position);
        Assert.False(copy.GetComponent<tk2dUIItem>().enabled);

        // After both right drops, SuccessCounter is 2. With the one fail, this sheet shows "PUEDES
        // MEJORAR." and saves 1 star.
        Drag(cat, page.ListContainersPrefabs[0].transform.position);
        Player.Tap(next);
        Assert.True(cat.activeSelf);
        Drag(dog, page.ListContainersPrefabs[1].transform.position);
        Assert.Equal(2, page.SuccessCounter);
        AssertSplash("PUEDES MEJORAR.", 1);
    }

    [Fact]
    public void PuzzlePiecesStartAtShuffledPlacesAndHideWhenPlaced()
    {
        // The puzzle pieces are expected at x 100 and 200 in either order, which is why the x
        // values are sorted before the compare.
        Sheet("C00001F02", "Puzzle", "{Pages:{1:{" + Boxes + ",DraggableElements:["
            + "{imageName:'cat.png',containerIds:['c1'],initialX:100,initialY:300},{imageName:'dog.png',containerIds:['c2'],initialX:200,initialY:300}]}}}");
        var v = Viewer<SeleccionArrastreScript>("SeleccionArrastreController");
        Counter(v);
        CloseInfoBox(v);
        var page = v.getListAvalaiblePages()[0];
        Assert.Equal(new[] { 100f, 200f }, page.ListDraggablesPrefabs.Select(d => d.transform.position.x).OrderBy(x => x));
        // Pieces start at half scale. A piece placed on its box is deactivated, and with no fails
        // the sheet gives 3 stars.
        Assert.Equal(0.5f, page.ListDraggablesPrefabs[0].transform.localScale.x);
        Drag(page.ListDraggablesPrefabs[0], page.ListContainersPrefabs[0].transform.position);
        Assert.False(page.ListDraggablesPrefabs[0].activeSelf);
        Drag(page.ListDraggablesPrefabs[1], page.ListContainersPrefabs[1].transform.position);
        Assert.Equal(2, page.SuccessCounter);
        AssertSplash("¡INMEJORABLE!", 3);
    }
}
