/*
 * Holds the state of one drag-and-select page as plain data. It has container, draggable, static,
 * cell and touchable object lists, the page number (starting at 1), the showing/showed flags, a
 * container GameObject, and the goal, success and fail counts. The lists start empty and are
 * private, so other code reaches them only through the properties, whose setters replace the
 * reference.
 */
using System.Collections.Generic;
using UnityEngine;


public class PageSeleccionArrastreItem
{
	private int numPage=1;
	
	private List<GameObject>	listContainers=new List<GameObject>();
	private List<GameObject>	listDraggables=new List<GameObject>();
	private List<GameObject>	listStatics=new List<GameObject>();
	private List<GameObject>	listCells=new List<GameObject>();
	private List<GameObject>	listTouchables=new List<GameObject>();
	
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
	
	public	int NumPage
	{
		get{ return numPage; }
		set{ numPage=value; }
	}
	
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
	
	/// <summary>
	/// The root object for the page.
	/// </summary>
	private GameObject	container;

	public	GameObject	Container {
		get {
			return container;
		}
		set {
			container = value;
		}
	}

	/// <summary>
	/// Plain counters that callers update. Nothing here checks successCounter against successGoals.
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
