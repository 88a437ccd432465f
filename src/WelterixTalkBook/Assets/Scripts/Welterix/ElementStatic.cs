/*
 * Element subtype for a non-draggable piece that carries a result value, a result position, a tag,
 * a link to its cell and solution text per language. getLocalizedSolution looks the solution up in
 * DictSolution by the active user language in upper case.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ElementStatic : Element
{


	private int result;
	private string resultPosition;

    private int valueTag;

	private ElementCelda celda;

	public ElementCelda Celda {
		get {
			return celda;
		}
		set {
			celda = value;
		}
	}

    private Dictionary<object, object> dictSolution = new Dictionary<object, object>();

    public Dictionary<object, object> DictSolution
	{
		get
		{
            return this.dictSolution;
		}

		set
		{
            dictSolution = value;
		}
	}

	public int Result
	{
		get
		{
			return this.result;
		}

		set
		{
			result = value;
		}
	}

	public string ResultPosition
	{
		get
		{
			return this.resultPosition;
		}

		set
		{
			resultPosition = value;
		}
	}

    /// <summary>
    /// Returns "" when no key matches; otherwise the value goes through ToString with its case
    /// unchanged. For example, language "es" looks up key "ES".
    /// </summary>
    public string getLocalizedSolution()
    {
        string solution = "";
        if (dictSolution.ContainsKey(GameState.Instance.ActiveUserLanguaje.ToUpper())){
            solution = dictSolution[GameState.Instance.ActiveUserLanguaje.ToUpper()].ToString();
        }
        return solution;
    }

    public int ValueTag
    {
        get
        {
            return this.valueTag;
        }

        set
        {
            valueTag = value;
        }
    }
}
