using UnityEngine;

/// <summary>
/// Declares its own row, column and solution-letter fields; these properties read those, not
/// ElementCelda's.
/// </summary>
public class ElementCeldaSopa : ElementCelda{

	private bool hasSolutionLetter = false;

	private int row;

	private int column;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public bool HasSolutionLetter {
		get { return this.hasSolutionLetter; }
		set { this.hasSolutionLetter = value; }
	}

	public int Row {
		get { return this.row; }
		set { this.row = value; }
	}
	
	public int Column {
		get { return this.column; }
		set { this.column = value; }
	}
}
