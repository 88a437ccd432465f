/*
 * One track tab of the orchestra screen, created and wired by OrquestaScript.loadData. updateImage
 * loads the instrument image and the audio clip. loadThisSong flips the selected flag and starts
 * or pauses this tab's source in step with the parent's playing state and timeLine, which this
 * tab's Update keeps current while it plays.
 */
using UnityEngine;
using System.Collections;
using UI_Viewer;
using UnityEngine.UI;
using System.IO;

public class PestanyaOrquestaScript : MonoBehaviour
{
    public Text tituloPestanya;
    public Image pestanyaImg;
    public RawImage imanInstrumento;
    public string urlVideo;
    public OrquestaScript parent;
    public AudioSource audioSrc;
    public bool selected = false;

    public IEnumerator updateImage(string imageName, string nombre)
    {
        desselect();
        string imagePath = Application.persistentDataPath + "/" + GameState.Instance.ActiveUserAge + "_" + GameState.Instance.ActiveUserLanguaje + "/" + imageName;

        Texture2D pngTexture = null;

        if (System.IO.File.Exists(@imagePath))
        {
            var bytes = System.IO.File.ReadAllBytes(@imagePath);
            pngTexture = new Texture2D(2, 2);
            pngTexture.LoadImage(bytes);
            this.imanInstrumento.texture = pngTexture;
            // The image is sized to its native pixel size, and the title switches to the display
            // name only when the image file exists.
            this.imanInstrumento.GetComponent<RectTransform>().sizeDelta = new Vector2(pngTexture.width, pngTexture.height);
            this.tituloPestanya.text = nombre;
        }

        // A urlVideo shorter than two characters means the tab has no track; loadThisSong then
        // routes clicks to selectAll or desSelectAll instead.
        if (this.urlVideo.Length < 2)
        {
            yield break;
        }
        WWW www = new WWW(this.urlVideo);
        yield return www;
        while (!www.isDone)
        {
            yield return 0;
        }
        // When the request fails, the clip stays unset and the tab stays silent.
        if (www.error != null)
        {
            Debug.Log("Error: Can't laod movie! - " + www.error);
            www.Dispose();
            yield break;
        }

        audioSrc.clip = www.GetAudioClip();
        www.Dispose();
    }

    public void loadThisSong()
    {
        if (this.urlVideo.Length < 2)
        {
            if (!selected)
            {
                this.pestanyaImg.color = new Color(1, 1, 1, 1);
                this.parent.selectAll();
            }
            else
            {
                this.parent.desSelectAll();
                desselect();
            }
        }
        else
        {
            if (!selected)
            {
                this.pestanyaImg.color = new Color(1, 1, 1, 1);
                if (parent.playing)
                {
                    audioSrc.time = parent.timeLine;
                    audioSrc.Play();
                }
            }
            else
            {
                if (parent.playing)
                {
                    audioSrc.Pause();
                    parent.deseleccItem();
                }
                desselect();
            }
        }
        
        // The flag flips after the branch, so each branch acts on the state from before the click.
        selected = !selected;
    }

    public void desselect()
    {
        this.pestanyaImg.color = new Color(0.46666666666f, 0.46666666666f, 0.46666666666f, 1);
    }

    private void Update()
    {
        if (audioSrc.isPlaying)
        {
            parent.timeLine = audioSrc.time;
            // The slider value is the played fraction of the clip; the *100 and /100 cancel out.
            // Example: 30 s into a 120 s clip gives 0.25.
            parent.slider.value = ((audioSrc.time * 100) / audioSrc.clip.length) / 100;
        }

    }
}
