/*
 * Covers two standalone pieces. A prize splash is built by hand; the test checks its texts in the
 * default language and its show sound, then taps the background to check the hide sound, the
 * shrink to zero scale, and its removal. An asset bundle is loaded twice: once from an existing
 * file, once from a missing one; the missing case must still call back, with null, and log an
 * error line.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PrizeAndBundleTests : TestHost
{
    [Fact]
    public void APrizeSplashSpeaksTheDefaultLanguageAndATapShrinksItAway()
    {
        // The default language is switched to ES for this test and set back to VAL in the finally
        // block.
        UtilitiesViewers.setDefaultLanguage("ES");
        try
        {
            var prize = Make<NewPrizeSplashScript>("NewPrizeSplash");
            GameObject go = prize.gameObject;
            prize.txtTitle = Make<tk2dTextMesh>("txtTitle", go);
            prize.txtDescription = Make<tk2dTextMesh>("txtDescription", go);
            prize.txtDescription2 = Make<tk2dTextMesh>("txtDescription2", go);
            prize.audioSourceShow = Make<AudioSource>("audioShow", go);
            prize.audioSourceHide = Make<AudioSource>("audioHide", go);
            // Both sources share a one-second clip (44100 samples at 44100 Hz).
            prize.audioSourceShow.clip = prize.audioSourceHide.clip = AudioClip.Create("prize", 44100, 1, 44100, false);
            var box = new GameObject("sprCaja");
            box.transform.SetParent(go.transform);
            // The background layer needs a collider to receive the tap, which it forwards as
            // onClick to the splash.
            var layer = Make<tk2dUIItem>("backgroundLayer", go);
            layer.gameObject.AddComponent<BoxCollider>();
            layer.sendMessageTarget = go;
            layer.SendMessageOnClickMethodName = "onClick";

            Player.Frame();
            Assert.Equal("¡Nuevo premio!", prize.txtTitle.text);
            Assert.Equal("Nueva prenda de ropa desbloqueada.", prize.txtDescription.text);
            Assert.Equal("¡Corre a probártela!", prize.txtDescription2.text);
            Assert.True(prize.audioSourceShow.isPlaying);

            Player.Tap(layer.gameObject);
            Assert.True(prize.audioSourceHide.isPlaying);
            Assert.Equal(Vector3.zero, box.transform.localScale);
            Assert.Equal(Vector3.zero, layer.transform.localScale);
            // Within 0.3 s of play time the splash object is destroyed.
            Player.Run(0.3f);
            Assert.True(go == null);
            Assert.Empty(Player.Exceptions);
        }
        finally { UtilitiesViewers.setDefaultLanguage("VAL"); }
    }

    [Fact]
    public void AnAssetBundleIsHandedOverWhenItsFileExistsAndNullOtherwise()
    {
        string path = Path.Combine(dataPath, "sheets.bundle");
        // A three-byte file is enough for the bundle to be handed over named after the file.
        File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
        var runner = Make<MonoBehaviour>("Runner");
        AssetBundle found = null, missing = null;
        bool missingCalled = false;
        // Both loads run as coroutines on a plain runner object, and one frame lets both finish.
        runner.StartCoroutine(AssetsManager.Instance.loadAssetBundle(path, b => found = b));
        // The flag records whether the callback ran at all, since a null bundle alone would not
        // show it.
        runner.StartCoroutine(AssetsManager.Instance.loadAssetBundle(path + ".gone", b => { missing = b; missingCalled = true; }));
        Player.Frame();
        Assert.Equal("sheets.bundle", found.name);
        Assert.True(missingCalled);
        Assert.Null(missing);
        Assert.Contains("***ATENCION!!! Error cargando el AssetBundle. Ruta: " + path + ".gone", Debug.Lines);
    }
}
