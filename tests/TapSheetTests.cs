using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Sheets played by taps: select objectives, sentence order, spot the differences.</summary>
public class TapSheetTests : ActivityHost
{
    static GameObject Touchable(Page page, string id)
    {
        return page.ListTouchablesPrefabs.First(t => t.GetComponent<TouchableScript>().Touchable.Id == id);
    }

    [Fact]
    public void EachObjectiveFoundBringsTheNextOneAndAdvancesTheCounter()
    {
        Sheet("C00001F01", "Seleccion", "{Pages:{1:{ObjectiveElements:[{imageName:'goal1.png',touchableIds:['t1']},{imageName:'goal2.png',touchableIds:['t2']}],"
            + "TouchableElements:[{imageName:'cat.png',touchableId:'t1',initialX:100},{imageName:'dog.png',touchableId:'t2',initialX:200},{imageName:'sun.png',touchableId:'t3',initialX:300}]}}}");
        var v = Viewer<SeleccionObjetivosScript>();
        var counter = v.objetivosCounter.AddComponent<ObjetivosCounterScript>();
        counter.txtCounter = Make<tk2dTextMesh>("txtCounter", v.objetivosCounter);
        CloseInfoBox(v);
        Assert.Equal("0 / 2", counter.txtCounter.text);
        var page = v.getListAvalaiblePages()[0];
        Player.Run(1f);

        Player.Tap(Touchable(page, "t3"));
        Assert.Equal(1, page.Fails);
        Assert.True(v.audioSourceFail.isPlaying);
        Assert.NotNull(Touchable(page, "t3").GetComponent<iTween>());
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
}
