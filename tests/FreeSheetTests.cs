/*
 * Checks that free ("Libre") and paint ("Pintar") sheets build their background and elements from
 * the sheet JSON and end with a three-star splash. PlaySounds holds the shared sound checks: the
 * static element plays through its own StaticScript source, and the button plays through the
 * viewer's audioSourceMulti.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The free page ("Libre") and the paint sheet ("Pintar"): no goal, the scene's counter ends them.</summary>
public class FreeSheetTests : ActivityHost
{
    /// <summary>
    /// The bell is a static element with bell.wav at x 200, and the play button has song.wav at x
    /// 300. The Libre test writes both files with Wav before building its viewer.
    /// </summary>
    const string Elements = "StaticElements:[{imageName:'bell.png',touchSound:{ES:'bell.wav'},initialX:200,initialY:100}],"
        + "ButtonElements:[{imageName:'play.png',touchSound:{ES:'song.wav'},initialX:300,initialY:100}]";

    void PlaySounds(ViewerController v, Page page)
    {
        // Runs 0.1 s after each tap before checking isPlaying.
        Player.Tap(page.ListStaticsPrefabs[0]);
        Player.Run(0.1f);
        Assert.True(page.ListStaticsPrefabs[0].GetComponent<StaticScript>().audioSourceStatic.isPlaying);
        Player.Tap(page.ListButtonsPrefabs[0]);
        Player.Run(0.1f);
        Assert.True(v.audioSourceMulti.isPlaying);
        Assert.Equal("song.wav", v.audioSourceMulti.clip.name);
    }

    [Fact]
    public void OnAFreePageTouchablesToggleSoundsPlayAndPiecesMoveUntilTheTimeIsUp()
    {
        Sheet("C00001F01", "Libre", "{Cabecera:{Fondo:'bg.png'},Pages:{1:{" + Elements + ",TouchableElements:[{imageName:'lamp.png',succesImageName:'lampon.png',initialX:100,initialY:100}],"
            + "ContainerElements:[{containerId:'c1',imageName:'box.png',initialX:500,initialY:300}],DraggableElements:[{imageName:'ball.png',containerIds:['c1'],initialX:400,initialY:100}]}}}");
        Wav("bell.wav");
        Wav("song.wav");
        var v = Viewer<LibreScript>("LibreController");
        Counter(v);
        CloseInfoBox(v);
        var page = v.getListAvalaiblePages()[0];
        Assert.Equal("bg", Sprite(v.sprBackground));
        var lamp = page.ListTouchablesPrefabs[0];
        // Each tap toggles the lamp between its lamp and lampon sprites.
        Player.Tap(lamp);
        Assert.Equal("lampon", Sprite(lamp));
        Player.Tap(lamp);
        Assert.Equal("lamp", Sprite(lamp));
        PlaySounds(v, page);

        var ball = page.ListDraggablesPrefabs[0];
        Player.Press(ball);
        // Released away from any box, ball stays at (250,300) instead of going back.
        Player.Move(new Vector3(250, 300, 0));
        Player.Release(ball);
        Assert.Equal(new Vector3(250, 300, 0), ball.transform.position);
        Player.Press(ball);
        // Dropped on the box, another DraggableScript under PageContainer ends at the box's
        // position (500,300).
        Player.Move(page.ListContainersPrefabs[0]);
        Player.Release(ball);
        Player.Frame();
        Assert.Equal(new Vector3(500, 300, 0), page.PageContainer.GetComponentsInChildren<DraggableScript>().Single(d => d.gameObject != ball).transform.position);
        AssertSplash("¡INMEJORABLE!", 3);
    }

    [Fact]
    public void APaintSheetShowsItsElementsUntilTheTimeIsUp()
    {
        Sheet("C00001F01", "Pintar", "{Cabecera:{Fondo:'bg.png'},Pages:{1:{" + Elements + ",TouchableElements:[{imageName:'shape.png',initialX:100,initialY:100}]}}}");
        var v = Viewer<PaintScript>();
        Counter(v);
        CloseInfoBox(v);
        var page = v.getListAvalaiblePages()[0];
        Assert.Equal("bg", Sprite(v.sprBackground));
        // The elements sit at their initialX values: touchable at 100, static at 200 and button at
        // 300.
        Assert.Equal(new[] { 100f, 200f, 300f }, new[] { page.ListTouchablesPrefabs[0], page.ListStaticsPrefabs[0], page.ListButtonsPrefabs[0] }.Select(e => e.transform.position.x));
        AssertSplash("¡INMEJORABLE!", 3);
    }
}
