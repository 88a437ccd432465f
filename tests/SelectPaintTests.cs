/*
 * Plays a one-page paint sheet with two colour buttons, three shapes and two objectives shown one
 * after the other. It checks that the chosen button swaps to its replacement image, that taps
 * before any colour or on the wrong shape count as fails, that the right shape is tinted with the
 * last colour chosen, and what the counter and closing splash show.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Select and paint ("SelectPaint", scene PintarSeleccion): colour buttons, shapes tinted on their opaque pixels.</summary>
public class SelectPaintTests : ActivityHost
{
    [Fact]
    public void AChosenColourPaintsTheObjectivesShapesOnTheirOpaquePixelsAndWrongTapsCount()
    {
        Sheet("C00001F01", "SelectPaint", "{Pages:{1:{ObjectiveElements:[{imageName:'goal1.png',touchableIds:['t1']},{imageName:'goal2.png',touchableIds:['t3','t4']}],"
            + "TouchableElements:[{imageName:'ball.png',touchableId:'t1',initialX:100,initialY:100},{imageName:'sun.png',touchableId:'t3',initialX:200,initialY:100},{imageName:'ring.png',touchableId:'t4',initialX:300,initialY:100}],"
            + "ButtonElements:[{imageName:'red.png',replacementImage:'redon.png',actionsButton:['Paint'],txtActionValue:'FF0000',initialX:100,initialY:300},"
            + "{imageName:'blue.png',replacementImage:'blueon.png',actionsButton:['Paint'],txtActionValue:'0000FF',initialX:200,initialY:300}]}}}");
        // one atlas region is opaque, the ring's has a clear middle
        string dir = Path.Combine(Notebook, LastSheet);
        File.Copy(Path.Combine(AppContext.BaseDirectory, "data", "paint-atlas.png"), Path.Combine(dir, "atlas@2x.png"), true);
        // Every sprite line points at the region at x 0 except the ring's ("ring 20 0 20 20"), so
        // only the ring uses the region with the clear middle.
        File.WriteAllText(Path.Combine(dir, "atlas@2x.bytes"), string.Concat("thumb goal1 goal2 ball sun ring red redon blue blueon".Split(' ').Select(n => n + (n == "ring" ? " 20" : " 0") + " 0 20 20\n")));
        var v = Viewer<PintarSeleccionScript>();
        v.selectedButton = null;
        var counter = v.objetivosCounter.AddComponent<ObjetivosCounterScript>();
        counter.txtCounter = Make<tk2dTextMesh>("txtCounter", v.objetivosCounter);
        CloseInfoBox(v);
        Player.Run(1f);
        Assert.Equal("0 / 2", counter.txtCounter.text);
        var page = v.getListAvalaiblePages()[0];
        GameObject red = page.ListButtonsPrefabs[0], blue = page.ListButtonsPrefabs[1], ring = page.ListTouchablesPrefabs[2];
        // Index 0 is the ball (t1, goal1's shape) and index 1 the sun (t3, in goal2). The other
        // flag flips the choice: Shape("goal1", true) gives 1 and Shape("goal2", false) gives 1.
        GameObject Shape(string goal, bool other) { return page.ListTouchablesPrefabs[(goal == "goal1") != other ? 0 : 1]; }

        string goal1 = Sprite(v.getObjetivoPrefab());
        // With no colour chosen yet, this tap is the first of the three fails.
        Player.Tap(Shape(goal1, false));
        Player.Tap(red);
        Assert.Equal("redon", Sprite(red));
        Player.Tap(blue);
        Assert.Equal(new[] { "red", "blueon" }, new[] { Sprite(red), Sprite(blue) });
        Player.Tap(Shape(goal1, true));
        Player.Tap(ring);
        // The three fails are the tap with no colour, the other objective's shape and the ring
        // (t4, which belongs to goal2). The colour button taps add none.
        Assert.Equal(3, page.Fails);
        Assert.True(v.audioSourceFail.isPlaying);
        Assert.Equal(Color.white, ring.GetComponent<tk2dSprite>().color);

        Player.Tap(Shape(goal1, false));
        Assert.Equal(Color.blue, Shape(goal1, false).GetComponent<tk2dSprite>().color);
        Assert.True(v.audioSourceSuccess.isPlaying);
        Assert.Equal("1 / 2", counter.txtCounter.text);
        Player.Run(1.5f);
        string goal2 = Sprite(v.getObjetivoPrefab());
        Assert.NotEqual(goal1, goal2);
        Player.Tap(Shape(goal2, false));
        Assert.Equal("2 / 2", counter.txtCounter.text);
        // With three fails, the splash is expected to show the weaker message and one star.
        AssertSplash("PUEDES MEJORAR.", 1);
    }
}
