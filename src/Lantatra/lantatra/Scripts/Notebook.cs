/*
 * Plain data holder for one notebook: its ID, folder and image file names, per-language titles,
 * two versions and a prefab reference.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Notebook {

	private string notebookID;
	private string folderLocation;
	private string imageLocation;
	private string imageBackgroundLocation;
	private Dictionary<object,object> title;
	private Version versionCards;
	private Version versionNumber;
	 public GameObject notebookPrefab;

	public string NotebookID {
		get {
			return notebookID;
		}
		set {
			notebookID = value;
		}
	}
	public GameObject NotebookPrefab {
		get {
			return this.notebookPrefab;
		}
		set {
			notebookPrefab = value;
		}
	}

	public string FolderLocation {
		get {
			return folderLocation;
		}
		set {
			folderLocation = value;
		}
	}

	public string ImageLocation {
		get {
			return imageLocation;
		}
		set {
			imageLocation = value;
		}
	}

	public string ImageBackgroundLocation {
		get {
			return imageBackgroundLocation;
		}
		set {
			imageBackgroundLocation = value;
		}
	}

	public Dictionary<object,object> Title {
		get {
			return title;
		}
		set {
			title = value;
		}
	}

	public Version VersionCards {
		get {
			return versionCards;
		}
		set {
			versionCards = value;
		}
	}

	public Version VersionNumber {
		get {
			return versionNumber;
		}
		set {
			versionNumber = value;
		}
	}

	/// <summary>
	/// Looks up the title under the upper-cased language code, so keys in Title must be upper case.
	/// An unknown language gives an empty string.
	/// </summary>
	public string getTitleForLanguage(String language){
		if (title.ContainsKey (language.ToUpper())) {
			return (string)title [language.ToUpper()];
		} else {
			return "";
		}
	}
}
