/*
 * Places and fills a tk2d text label over an element's prefab. Both show methods read the
 * element's LabelPosition and LabelAlign and compare them in upper case against the Spanish
 * constants below. From that match they pick a text anchor and a local position, using the
 * prefab's BoxCollider size and its sprite's y. Last, they set the text for the active user
 * language: showLabel writes the real label, and showLabelText writes one underscore per character
 * of it. Prefab must be assigned through the Prefab property before either show method runs, since
 * both read components from it.
 */
using System;
using UnityEngine;


public class ElementScript : MonoBehaviour 
{
	/// <summary>
	/// Values are matched after ToUpper, so "centro" and "Centro" both select these constants;
	/// CENTRO is shared by the align set and the position set.
	/// </summary>
	private const string kLabelAlignCenter = "CENTRO"; 
	private const string kLabelAlignRight = "DERECHA";
	private const string kLabelAlignLeft = "IZQUIERDA";

	/// <summary>
	/// NINGUNO is laid out exactly like CENTRO, with the label in the middle row.
	/// </summary>
	private const string kLabelPositionNONE = "NINGUNO";
	private const string kLabelPositionCenter = "CENTRO";
	private const string kLabelPositionUp = "CABECERA";
	private const string kLabelPositionDown = "PIE";

	private Card card;
	private GameObject prefab;
	private GameObject mainController;

	/// <summary>
	/// Label whose anchor, position and text both show methods rewrite on each call.
	/// </summary>
	public tk2dTextMesh txtLabel;


	/// <summary>
	/// A position or align value that matches none of the constants leaves the anchor and position
	/// as they were, but the text is still replaced at the end.
	/// </summary>
	public void showLabel(Element element)
	{
		tk2dSprite sprite = prefab.GetComponent<tk2dSprite>();

		txtLabel.SortingOrder = 9;
		string labelAlign = element.LabelAlign;
		string labelPosition = element.LabelPosition;

		// Middle row: x is set absolutely from the collider's half width and y is set to 0, while
		// z is kept. With a collider 200 wide, IZQUIERDA puts x at -100 and DERECHA at 100.
		if( labelPosition.ToUpper().Equals( kLabelPositionCenter ) || labelPosition.ToUpper().Equals(kLabelPositionNONE)){
		
			if(labelAlign.ToUpper().Equals( kLabelAlignCenter ))
			{
				txtLabel.anchor = TextAnchor.MiddleCenter;
				txtLabel.transform.localPosition = new Vector3(0f, 0f, txtLabel.transform.localPosition.z);
			}

			if( labelAlign.ToUpper().Equals( kLabelAlignLeft ))
			{
				txtLabel.anchor = TextAnchor.MiddleLeft;
				txtLabel.transform.localPosition = new Vector3(prefab.GetComponent<BoxCollider>().size.x * -0.5f, 0f, txtLabel.transform.localPosition.z);
			}

			if( labelAlign.ToUpper().Equals( kLabelAlignRight ))
			{
				txtLabel.anchor = TextAnchor.MiddleRight;
				txtLabel.transform.localPosition = new Vector3(prefab.GetComponent<BoxCollider>().size.x * 0.5f, 0f, txtLabel.transform.localPosition.z);
			}
		}

		// Header row: y is the sprite's local y plus half the collider height, and for left or
		// right x is offset from the label's current x rather than reset. With a 200x100 collider,
		// sprite y 0 and label x 0, CABECERA with IZQUIERDA gives (-100, 50).
		if( labelPosition.ToUpper().Equals( kLabelPositionUp ))
		{
			if(labelAlign.ToUpper().Equals( kLabelAlignCenter ))
			{
				txtLabel.anchor = TextAnchor.MiddleCenter;
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x, sprite.transform.localPosition.y + prefab.GetComponent<BoxCollider>().size.y * 0.5f, txtLabel.transform.localPosition.z);
			}

			if( labelAlign.ToUpper().Equals( kLabelAlignLeft ))
			{
				txtLabel.anchor = TextAnchor.MiddleLeft;
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x + prefab.GetComponent<BoxCollider>().size.x * -0.5f, sprite.transform.localPosition.y + prefab.GetComponent<BoxCollider>().size.y * 0.5f, txtLabel.transform.localPosition.z);
			}

			if( labelAlign.ToUpper().Equals( kLabelAlignRight ))
			{
				txtLabel.anchor = TextAnchor.MiddleRight;
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x+prefab.GetComponent<BoxCollider>().size.x * 0.5f, sprite.transform.localPosition.y + prefab.GetComponent<BoxCollider>().size.y * 0.5f, txtLabel.transform.localPosition.z);
			}
		}

		// Footer row mirrors the header row but subtracts half the collider height, so the same
		// 200x100 case with DERECHA gives (100, -50).
		if( labelPosition.ToUpper().Equals( kLabelPositionDown ))
		{
			if(labelAlign.ToUpper().Equals( kLabelAlignCenter ))
			{
				txtLabel.anchor = TextAnchor.MiddleCenter;
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x, sprite.transform.localPosition.y - prefab.GetComponent<BoxCollider>().size.y * 0.5f, txtLabel.transform.localPosition.z);
			}

			if( labelAlign.ToUpper().Equals( kLabelAlignLeft ))
			{
				txtLabel.anchor = TextAnchor.MiddleLeft;
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x + prefab.GetComponent<BoxCollider>().size.x * -0.5f, sprite.transform.localPosition.y - prefab.GetComponent<BoxCollider>().size.y * 0.5f, txtLabel.transform.localPosition.z);
			}

			if( labelAlign.ToUpper().Equals( kLabelAlignRight ))
			{
				txtLabel.anchor = TextAnchor.MiddleRight;
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x + prefab.GetComponent<BoxCollider>().size.x * 0.5f, sprite.transform.localPosition.y - prefab.GetComponent<BoxCollider>().size.y * 0.5f, txtLabel.transform.localPosition.z);
			}
		}

		// The language is read from GameState at call time, so a later language change needs
		// another call.
		txtLabel.text = element.getLabelForLanguage(GameState.Instance.ActiveUserLanguaje);			
	}

	/// <summary>
	/// Same placement as showLabel; only the text differs, hiding the word behind blanks of the
	/// same length.
	/// </summary>
	public void showLabelText(Element element)
	{
		tk2dSprite sprite = prefab.GetComponent<tk2dSprite>();

		txtLabel.SortingOrder = 9;
		string labelAlign = element.LabelAlign;
		string labelPosition = element.LabelPosition;

		if( labelPosition.ToUpper().Equals(kLabelPositionCenter) || labelPosition.ToUpper().Equals(kLabelPositionNONE) ){
		
			if(labelAlign.ToUpper().Equals( kLabelAlignCenter ))
			{
				txtLabel.anchor = TextAnchor.MiddleCenter;
				txtLabel.transform.localPosition = new Vector3(0f, 0f, txtLabel.transform.localPosition.z);
			}

			if( labelAlign.ToUpper().Equals( kLabelAlignLeft ))
			{
				txtLabel.anchor = TextAnchor.MiddleLeft;
				txtLabel.transform.localPosition = new Vector3(prefab.GetComponent<BoxCollider>().size.x * -0.5f, 0f, txtLabel.transform.localPosition.z);
			}

			if( labelAlign.ToUpper().Equals( kLabelAlignRight ))
			{
				txtLabel.anchor = TextAnchor.MiddleRight;
				txtLabel.transform.localPosition = new Vector3(prefab.GetComponent<BoxCollider>().size.x * 0.5f, 0f, txtLabel.transform.localPosition.z);
			}
		}

		if( labelPosition.ToUpper().Equals( kLabelPositionUp ))
		{
			if(labelAlign.ToUpper().Equals( kLabelAlignCenter ))
			{
				txtLabel.anchor = TextAnchor.MiddleCenter;
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x, sprite.transform.localPosition.y + prefab.GetComponent<BoxCollider>().size.y * 0.5f, txtLabel.transform.localPosition.z);
			}

			if( labelAlign.ToUpper().Equals( kLabelAlignLeft ))
			{
				txtLabel.anchor = TextAnchor.MiddleLeft;
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x + prefab.GetComponent<BoxCollider>().size.x * -0.5f, sprite.transform.localPosition.y + prefab.GetComponent<BoxCollider>().size.y * 0.5f, txtLabel.transform.localPosition.z);
			}

			if( labelAlign.ToUpper().Equals( kLabelAlignRight ))
			{
				txtLabel.anchor = TextAnchor.MiddleRight;
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x + prefab.GetComponent<BoxCollider>().size.x * 0.5f, sprite.transform.localPosition.y + prefab.GetComponent<BoxCollider>().size.y * 0.5f, txtLabel.transform.localPosition.z);
			}
		}

		if( labelPosition.ToUpper().Equals( kLabelPositionDown ))
		{
			if(labelAlign.ToUpper().Equals( kLabelAlignCenter ))
			{
				txtLabel.anchor = TextAnchor.MiddleCenter;
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x, sprite.transform.localPosition.y - prefab.GetComponent<BoxCollider>().size.y * 0.5f, txtLabel.transform.localPosition.z);
			}

			if( labelAlign.ToUpper().Equals( kLabelAlignLeft ))
			{
				txtLabel.anchor = TextAnchor.MiddleLeft;
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x + prefab.GetComponent<BoxCollider>().size.x * -0.5f, sprite.transform.localPosition.y - prefab.GetComponent<BoxCollider>().size.y * 0.5f, txtLabel.transform.localPosition.z);
			}

			if( labelAlign.ToUpper().Equals( kLabelAlignRight ))
			{
				txtLabel.anchor = TextAnchor.MiddleRight;
				txtLabel.transform.localPosition = new Vector3(txtLabel.transform.localPosition.x + prefab.GetComponent<BoxCollider>().size.x * 0.5f, sprite.transform.localPosition.y - prefab.GetComponent<BoxCollider>().size.y * 0.5f, txtLabel.transform.localPosition.z);
			}
		}

		// Builds one underscore per character of the localized label, so "CASA" becomes "____" and
		// an empty label gives an empty text.
		string label = "";
		for(int i=0;i<element.getLabelForLanguage(GameState.Instance.ActiveUserLanguaje).Length;i++)
		{
			label+="_";
		}
		txtLabel.text = label;	
	}

	public Card Card 
	{
		get 
		{
			return this.card;
		}

		set 
		{
			card = value;
		}
	}

	/// <summary>
	/// Must be set before showLabel or showLabelText, which read its tk2dSprite and BoxCollider.
	/// </summary>
	public GameObject Prefab 
	{
		get 
		{
			return this.prefab;
		}
		set 
		{
			prefab = value;
		}
	}

	public GameObject MainController 
	{
		get 
		{
			return this.mainController;
		}

		set 
		{
			mainController = value;
		}
	}
}
