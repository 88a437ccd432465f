/*
 * Holds the state of one page as plain data, with no logic of its own. It keeps the page's
 * GameObjects in separate lists by role, the page number, the showing/showed flags, the page's
 * container object, and the goal, success and fail counts. Every list starts empty, and each
 * setter replaces the list reference rather than copying it. The protected lists let subclasses
 * work on them directly.
 */
using System.Collections.Generic;
using UnityEngine;


public class PageGeneralItem
{
	/// <summary>
	/// Page numbers start at 1, not 0.
	/// </summary>
	private int numPage=1;

	/// <summary>
	/// Each role has its own list. A GameObject is only in a list if code outside this class adds
	/// it.
	/// </summary>
	protected List<GameObject>	listMatrixCells=new List<GameObject>();
	protected List<GameObject>	listContainers=new List<GameObject>();
	protected List<GameObject>	listDraggables=new List<GameObject>();
	protected List<GameObject>	listStatics=new List<GameObject>();
	protected List<GameObject>	listCells=new List<GameObject>();
	protected List<GameObject>	listTouchables=new List<GameObject>();
	protected List<GameObject>	listPositions=new List<GameObject>();
	protected List<GameObject>	listButtons=new List<GameObject>();
	protected List<GameObject>	listObjectives=new List<GameObject>();

	public	List<GameObject>	ListMatrixCells
	{
		get{ return listMatrixCells; }
		set{ listMatrixCells=value; }
	}
	
	public	List<GameObject>	ListContainers
	{
		get{ return listContainers; }
		set{ listContainers=value; }
	}

	public	List<GameObject>	ListDraggables
	{
		get{ return listDraggables; }
		set{ listDraggables=value; }
	}

	public	List<GameObject>	ListStatics
	{
		get{ return listStatics; }
		set{ listStatics=value; }
	}

	public	List<GameObject>	ListCells
	{
		get{ return listCells; }
		set{ listCells=value; }
	}

	public	List<GameObject>	ListTouchables
	{
		get{ return listTouchables; }
		set{ listTouchables=value; }
	}

	public	List<GameObject>	ListButtons
	{
		get{ return listButtons; }
		set{ listButtons=value; }
	}
	
	public	List<GameObject>	ListPositions
	{
		get{ return listPositions; }
		set{ listPositions=value; }
	}
	
	
	public	List<GameObject>	ListObjectives
	{
		get{ return listObjectives; }
		set{ listObjectives=value; }
	}
	
	public	int NumPage
	{
		get{ return numPage; }
		set{ numPage=value; }
	}
	
	/// <summary>
	/// Both flags default to false and are only stored here.
	/// </summary>
	private	bool	showing;
	public	bool	Showing
	{
		get{ return showing; }
		set{ showing=value; }
	}
	
	private bool showed;
	public bool Showed
	{
		get{ return showed;}
		set{ showed=value; }
	}
	
	private GameObject	pageContainer;

	public	GameObject	PageContainer {
		get {
			return pageContainer;
		}
		set {
			pageContainer = value;
		}
	}

	/// <summary>
	/// The goal count, success count and fail count are independent integers. This class never
	/// compares or resets them.
	/// </summary>
	private int successGoals;
	private int successCounter;
	private int fails;

	public int SuccessCounter
	{
		get{ return successCounter;}
		set{ successCounter=value; }
	}

	public int SuccessGoals
	{
		get{ return successGoals;}
		set{ successGoals=value; }
	}

	public int Fails
	{
		get{ return fails;}
		set{ fails=value; }
	}
}
