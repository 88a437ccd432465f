/*
 * List item for one notebook. itemUpdate fills in the title and thumbnail; click records the
 * notebook as selected and loads the selector scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NotebookItemController : MonoBehaviour
{

  public tk2dTextMesh tituloCuaderno;
	public Notebook notebook;

	public tk2dSprite image;

	// Use this for initialization
	void Start(){

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void click () {
		GameState.Instance.CurrentNotebookCode = notebook.NotebookID; 	
		Application.LoadLevel ("SelectorCuadernosScene");
		}

	/// <summary>
	/// Meant to run as a coroutine. It loads the image from FolderLocation/ImageLocation through a
	/// file URL, then sets it as a sprite centered on the texture.
	/// </summary>
	public IEnumerator itemUpdate () { 
		tituloCuaderno.text = notebook.getTitleForLanguage(GameState.Instance.ActiveUserLanguaje);
		// An empty ImageLocation leaves the current sprite unchanged.
		if(notebook.ImageLocation.Length > 0) {
			WWW www = new WWW("file://" + notebook.FolderLocation + "/" + notebook.ImageLocation);
			yield return www;
			image.SetSprite(tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(www.texture, tk2dSpriteCollectionSize.ForTk2dCamera(), new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(www.texture.width * 0.5f, www.texture.height * 0.5f)), 0);
			www.Dispose();
		}
		yield return null; 

	}

}
