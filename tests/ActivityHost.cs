// ActivityHost: what the workbook activity tests share on top of ViewerHost (closing the info box, finding an element
// by its image, the success splash and the stars saved for the sheet).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public abstract class ActivityHost : ViewerHost
{
    protected static void CloseInfoBox(ViewerController v)
    {
        // The info box is tapped only after it has had a second to appear.
        Player.Run(1f);
        Player.Tap(v.infoBoxPrefab);
        Player.Run(1f);
    }

    protected static string Sprite(GameObject element) { return element.GetComponent<tk2dBaseSprite>().CurrentSprite.name; }

    /// <summary>
    /// First throws when no element shows that image.
    /// </summary>
    protected static GameObject Element(IEnumerable<GameObject> list, string image) { return list.First(e => Sprite(e) == image); }

    /// <summary>A silent one-second WAV in the last sheet's folder.</summary>
    protected void Wav(string name)
    {
        // The WAV holds 100 silent 8-bit mono samples at 100 Hz; the RIFF size 136 is 36 header
        // bytes plus 100.
        var w = new BinaryWriter(File.Create(Path.Combine(Notebook, LastSheet, name)));
        w.Write("RIFF".ToCharArray()); w.Write(136); w.Write("WAVEfmt ".ToCharArray());
        w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(100); w.Write(100); w.Write((short)1); w.Write((short)8);
        w.Write("data".ToCharArray()); w.Write(100); w.Write(new byte[100]);
        w.Close();
    }

    /// <summary>Runs to the success splash: its message, and the stars saved for the sheet.</summary>
    protected void AssertSplash(string message, int stars)
    {
        Assert.True(Player.RunUntil(() => Object.FindObjectOfType<ExitoScript>() != null, 70f));
        Player.Run(1f);
        Assert.Equal(message, Object.FindObjectOfType<ExitoScript>().texto.text);
        Assert.Equal(stars, new DBManager().getScore(Code, LastSheet).Stars);
        Assert.Empty(Player.Exceptions);
    }
}
