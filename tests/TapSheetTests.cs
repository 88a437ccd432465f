/*
 * Plays three tap-driven sheet types through the scene Viewer builds. They are objectives found
 * one by one with a counter, words tapped in sentence order flying to their slot, and difference
 * pairs spread over two pages. Each test checks fails, sounds and the shake or check marks, then
 * ends on the success splash and its stars.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Sheets played by taps: select objectives, sentence order, spot the differences.</summary>
public class TapSheetTests : ActivityHost
{
    /// <summary>
    /// Finds a touchable by id on the given page. First throws when the id is absent.
    /// </summary>
    static GameObject Touchable(Page page, string id)
    {
        return page.ListTouchablesPrefabs.First(t => t.GetComponent<TouchableScript>().Touchable.Id == id);
    }

    [Fact]
    public void EachObjectiveFoundBringsTheNextOneAndAdvancesTheCounter()
    {
        // There are two objectives, one touchable each, and t3 belongs to no objective.
        Sheet("C00001F01", "Seleccion", "{Pages:{1:{ObjectiveElements:[{imageName:'goal1.png',touchableIds:['t1']},{imageName:'goal2.png',touchableIds:['t2']}],"
            + "TouchableElements:[{imageName:'cat.png',touchableId:'t1',initialX:100},{imageName:'dog.png',touchableId:'t2',initialX:200},{imageName:'sun.png',touchableId:'t3',initialX:300}]}}}");
        var v = Viewer<SeleccionObjetivosScript>();
        var counter = v.objetivosCounter.AddComponent<ObjetivosCounterScript>();
        counter.txtCounter = Make<tk2dTextMesh>("txtCounter", v.objetivosCounter);
        CloseInfoBox(v);
        Assert.Equal("0 / 2", counter.txtCounter.text);
        var page = v.getListAvalaiblePages()[0];
        Player.Run(1f);

        // The stray tap counts as a fail, plays the fail sound and starts an iTween shake.
        Player.Tap(Touchable(page, "t3"));
        Assert.Equal(1, page.Fails);
        Assert.True(v.audioSourceFail.isPlaying);
        Assert.NotNull(Touchable(page, "t3").GetComponent<iTween>());
        // Each pass taps the first touchable of whichever objective is showing. The counter
        // advances, and the run of 1.5 s brings up the next objective.
        for (int found = 1; found <= 2; found++)
        {
            var goal = v.getObjetivoPrefab();
            Assert.True(goal.activeSelf);
            Player.Tap(Touchable(page, goal.GetComponent<ObjectiveScript>().Objective.ListTouchablesIds[0]));
            Assert.True(v.audioSourceSuccess.isPlaying);
            Assert.NotNull(Object.FindObjectOfType<CheckScript>());
            Assert.Equal(found + " / 2", counter.txtCounter.text);
            Assert.True(goal.GetComponent<ObjectiveScript>().Found);
            Player.Run(1.5f);
        }
        AssertSplash("¡BIEN HECHO!", 2);
    }

    [Fact]
    public void WordsTappedInOrderFlyToTheSentenceAndOthersShake()
    {
        // Words with orderSolution 1 to 3 make up the sentence, and "blue" (orderSolution -1)
        // belongs nowhere. The slot and line sit at y 50.
        Sheet("C00001F01", "Translation", "{rowSize:1000,Pages:{1:{StaticElements:[{imageName:'line.png',initialY:50}],PositionElements:[{imageName:'slot.png',initialX:20,initialY:50}],"
            + "TouchableElements:[{imageName:'word.png',labelText:{ES_ES:'the'},orderSolution:1,initialY:200},{imageName:'word.png',labelText:{ES_ES:'cat'},orderSolution:2,initialY:200},"
            + "{imageName:'word.png',labelText:{ES_ES:'runs'},orderSolution:3,initialY:200},{imageName:'word.png',labelText:{ES_ES:'blue'},orderSolution:-1,initialY:200}]}}}");
        var v = Viewer<SeleccionOrdenadoScript>();
        Counter(v);
        CloseInfoBox(v);
        var page = v.getListAvalaiblePages()[0];
        // Words are keyed by their label text, so each label must be unique.
        var words = page.ListTouchablesPrefabs.ToDictionary(t => t.GetComponent<TouchableScript>().txtLabel.text);
        // Only the three words with a positive order count as goals.
        Assert.Equal(3, page.SuccessGoals);

        // "cat" is wrong first because "the" must come before it, and "blue" is never right.
        foreach (string wrong in new[] { "cat", "blue" })
        {
            Player.Tap(words[wrong]);
            Assert.True(v.audioSourceFail.isPlaying);
            Assert.NotNull(words[wrong].GetComponent<iTween>());
            Player.Run(0.6f);
        }
        Assert.Equal(2, page.Fails);
        foreach (string right in new[] { "the", "cat", "runs" })
        {
            Player.Tap(words[right]);
            Assert.True(v.audioSourceSuccess.isPlaying);
            Player.Run(0.6f);
            // Each right word ends at the sentence's y 50, and its collider is switched off so it
            // cannot be tapped again.
            Assert.Equal(50f, words[right].transform.position.y);
            Assert.False(words[right].GetComponent<BoxCollider>().enabled);
        }
        // The placed words run left to right in solution order.
        Assert.True(words["the"].transform.position.x < words["cat"].transform.position.x && words["cat"].transform.position.x < words["runs"].transform.position.x);
        AssertSplash("¡BIEN HECHO!", 2); // four words grant one fail for three stars, and two fails are within twice that
    }

    [Fact]
    public void EachDifferenceFoundIsMarkedAndTheStarsCountThoseFoundInTime()
    {
        // Page 1 holds one objective with the pair a1/a2, and page 2 holds two pairs. Fondo names
        // the background image.
        Sheet("C00001F01", "Difference", "{Cabecera:{Fondo:'bg.png'},Pages:{"
            + "1:{ObjectiveElements:[{imageName:'o.png',touchableIds:['a1','a2']}],TouchableElements:[{imageName:'spot.png',touchableId:'a1',initialX:100},{imageName:'spot.png',touchableId:'a2',initialX:400}]},"
            + "2:{ObjectiveElements:[{imageName:'o.png',touchableIds:['b1','b2']},{imageName:'o.png',touchableIds:['c1','c2']}],TouchableElements:[{imageName:'spot.png',touchableId:'b1',initialX:150},"
            + "{imageName:'spot.png',touchableId:'b2',initialX:450},{imageName:'spot.png',touchableId:'c1',initialX:200},{imageName:'spot.png',touchableId:'c2',initialX:500}]}}}");
        var v = Viewer<DifferencesScript>();
        var counter = Counter(v);
        CloseInfoBox(v);
        // The header's Fondo "bg.png" becomes the background sprite "bg".
        Assert.Equal("bg", Sprite(v.sprBackground));
        var pages = v.getListAvalaiblePages();
        Player.Tap(Touchable(pages[0], "a2"));
        Player.Frame();
        Assert.NotNull(Object.FindObjectOfType<CheckScript>());
        Player.Tap(Touchable(pages[0], "a1"));   // its pair, found with it: no longer reached
        // Both taps on one pair add only a single success.
        Assert.Equal(1, pages[0].SuccessCounter);

        // Two seconds after the first page is done, the second page shows with its spots at their
        // initialX.
        Player.Run(2f);
        Assert.True(pages[1].PageContainer.activeSelf);
        Assert.Equal(450f, Touchable(pages[1], "b2").transform.position.x);
        Player.Tap(Touchable(pages[1], "c1"));
        Assert.Equal("56", counter.txtCounter.text);
        AssertSplash("¡BIEN HECHO!", 2);
    }
}
