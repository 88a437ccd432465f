/*
 * Loads an image file from a local path into the tk2dSprite imagen and scales it uniformly so it
 * fits inside yourSizeInPixels. openImageDialog hands this GameObject to ImagePicker. closeBrowser
 * takes a path and starts drawPhoto, which keeps the last generated sprite collection in
 * spriteData so the next load can destroy it.
 */
using UnityEngine;
using System.Collections;
using MilaVia.DM;



public class InsertImageScript : MonoBehaviour
{
	public tk2dSprite imagen;
	public Vector2 yourSizeInPixels;
	
	/// <summary>
	/// Runtime sprite collection built from the last loaded image; it stays null until drawPhoto
	/// first succeeds.
	/// </summary>
	tk2dSpriteCollectionData spriteData;
	
	void openImageDialog(){
		ImagePicker.Open(gameObject);
	}
	void closeBrowser(string path){
		StartCoroutine (drawPhoto(path));
		
	}
	
	
	IEnumerator drawPhoto(string imagePath)
	{
		string pathLocal = "file://" + imagePath;
		Debug.Log ("pathLocal: " + pathLocal);
			
		WWW coverDownload = new WWW(pathLocal);
		yield return coverDownload;
		
		if (coverDownload.error != null)
		{
			Debug.Log("URL ERROR*********" + coverDownload.error);
			
		}
		else
		{
			Texture2D tmpTexture = coverDownload.texture;
			if (tmpTexture == null)
			{
				Debug.Log("imagen vacia");
			}
			tk2dSpriteCollectionSize spriteCollectionSize = tk2dSpriteCollectionSize.ForTk2dCamera();
			
			// The previous image's texture and collection are freed before a new one is made, so
			// repeated picks do not pile up textures.
			if (spriteData != null)
			{
				Destroy(spriteData.spriteDefinitions[0].material.mainTexture);
				Destroy(spriteData.gameObject);
			}
			spriteData = tk2dRuntime.SpriteCollectionGenerator.CreateFromTexture(tmpTexture, spriteCollectionSize, new Rect(0,0, tmpTexture.width,tmpTexture.height), new Vector2(tmpTexture.width * 0.5f, tmpTexture.height * 0.5f));
			
			imagen.SetSprite(spriteData, 0);
			imagen.scale = new Vector3 (1, 1, 1);
			// Scale was reset to 1 just above, so these bounds are the sprite's native size and
			// not a size left over from the last image.
			Vector3 currentWidthAndHeight = imagen.CurrentSprite.GetUntrimmedBounds().size;
			Vector2 scaleFinal;
			// The smaller ratio wins so both sides fit inside the box. For example, a 400x300 box
			// and an 800x400 image give ratios of 0.5 and 0.75, so 0.5 applies and the image shows
			// at 400x200.
			if(yourSizeInPixels.x / currentWidthAndHeight.x < yourSizeInPixels.y / currentWidthAndHeight.y)
			{
				scaleFinal = new Vector2(yourSizeInPixels.x / currentWidthAndHeight.x,yourSizeInPixels.x / currentWidthAndHeight.x);
			}else
			{
				scaleFinal = new Vector2(yourSizeInPixels.y / currentWidthAndHeight.y,yourSizeInPixels.y / currentWidthAndHeight.y);
			}
			Debug.Log("scaleFinal: "+scaleFinal.x+", "+scaleFinal.y +".... yourSizeInPixels: "+yourSizeInPixels.x+", "+yourSizeInPixels.y+", nativeSize: "+currentWidthAndHeight.x+", "+currentWidthAndHeight.y);
			imagen.scale = new Vector3 (scaleFinal.x, scaleFinal.y, 1);
			imagen.gameObject.SetActive(true);
		}
		
		
		coverDownload.Dispose();
		
		Resources.UnloadUnusedAssets();
		yield return 0;
	}
	
}
