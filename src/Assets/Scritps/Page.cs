/*
 * Holds the state of one page of a card as plain data. It keeps the page's instantiated prefabs in
 * lists by role, a MatrixScript, the page number (starting at 1), the showing/showed flags, the
 * page container, a default cell element, and the goal, success and fail counters. AllElements is
 * its only method: it gathers most of the role lists into one new list. The property setters
 * replace list references rather than copying them.
 */
using System.Collections.Generic;
using UnityEngine;


public class Page
{
	/// <summary>
	/// Protected, so subclasses can use the matrix without going through the property.
	/// </summary>
	protected MatrixScript matrix;
	private int numPage = 1;

	public List<GameObject> ListCellsPrefabs {
		get {
			return listCellsPrefabs;
		}
		set {
			listCellsPrefabs = value;
		}
	}

	public List<GameObject> ListStaticsPrefabs {
		get {
			return listStaticsPrefabs;
		}
		set {
			listStaticsPrefabs = value;
		}
	}

	public List<GameObject> ListContainersPrefabs {
		get {
			return listContainersPrefabs;
		}
		set {
			listContainersPrefabs = value;
		}
	}

	public List<GameObject> ListDraggablesPrefabs {
		get {
			return listDraggablesPrefabs;
		}
		set {
			listDraggablesPrefabs = value;
		}
	}

	public List<GameObject> ListButtonsPrefabs {
		get {
			return listButtonsPrefabs;
		}
		set {
			listButtonsPrefabs = value;
		}
	}

	public List<GameObject> ListTouchablesPrefabs {
		get {
			return listTouchablesPrefabs;
		}
		set {
			listTouchablesPrefabs = value;
		}
	}

	public List<GameObject> ListPositionsPrefabs {
		get {
			return listPositionsPrefabs;
		}
		set {
			listPositionsPrefabs = value;
		}
	}

	public List<GameObject> ListObjectivesPrefabs {
		get {
			return listObjectivesPrefabs;
		}
		set {
			listObjectivesPrefabs = value;
		}
	}

	public List<GameObject> ListMatrixCellPrefabs {
		get {
			return listMatrixCellPrefabs;
		}
		set {
			listMatrixCellPrefabs = value;
		}
	}

	/// <summary>
	/// Every list starts empty. If a setter assigns null, AllElements throws when it reaches that
	/// list.
	/// </summary>
	protected List<GameObject>	listCellsPrefabs=new List<GameObject>();
	protected List<GameObject>	listStaticsPrefabs=new List<GameObject>();
	protected List<GameObject>	listContainersPrefabs=new List<GameObject>();
	protected List<GameObject>	listDraggablesPrefabs=new List<GameObject>();
	protected List<GameObject>	listButtonsPrefabs=new List<GameObject>();
	protected List<GameObject>	listTouchablesPrefabs=new List<GameObject>();
	protected List<GameObject>	listPositionsPrefabs=new List<GameObject>();
	protected List<GameObject>	listObjectivesPrefabs=new List<GameObject>();
	protected List<GameObject>	listMatrixCellPrefabs=new List<GameObject>();

	public	MatrixScript	Matrix {
		get {
			return matrix;
		}
		set {
			matrix = value;
		}
	}

	public int NumPage {
		get {
			return numPage;
		}
		set {
			numPage = value;
		}
	}

	private bool showing;
	public bool Showing {
		get {
			return showing;
		}
		set {
			showing = value;
		}
	}

	private bool showed;
	public bool Showed {
		get {
			return showed;
		}
		set {
			showed = value;
		}
	}

	private GameObject pageContainer;

	public GameObject PageContainer {
		get {
			return pageContainer;
		}
		set {
			pageContainer = value;
		}
	}

	/// <summary>
	/// The default cell element for this page. This class only stores it.
	/// </summary>
	private ElementCelda elementCellDefault;

	public ElementCelda ElementCellDefault {
		get {
			return elementCellDefault;
		}
		set {
			elementCellDefault = value;
		}
	}

	/// <summary>
	/// Counters the game updates. This class does not compare or reset them.
	/// </summary>
	private int successGoals;
	private int successCounter;
	private int fails;

	public int SuccessCounter {
		get {
			return successCounter;
		}
		set {
			successCounter = value;
		}
	}

	public int SuccessGoals {
		get {
			return successGoals;
		}
		set {
			successGoals = value;
		}
	}

	public int Fails {
		get {
			return fails;
		}
		set {
			fails = value;
		}
	}

	public List<GameObject> AllElements ()
	{
		// Returns a new list in a fixed order: statics, containers, draggables, buttons,
		// touchables, positions, then objectives. Changing the returned list leaves the page's
		// lists unchanged, but the GameObjects in it are the same objects.
		List<GameObject> allElements = new List<GameObject>();
		allElements.AddRange(listStaticsPrefabs);
		allElements.AddRange(listContainersPrefabs);
		allElements.AddRange(listDraggablesPrefabs);
		allElements.AddRange(listButtonsPrefabs);
		allElements.AddRange(listTouchablesPrefabs);
		allElements.AddRange(listPositionsPrefabs);
		// Cells and matrix cells are not added, so they never appear in AllElements.
		allElements.AddRange(listObjectivesPrefabs);
		return allElements;
	}
}
