/*
 * Element subtype for a piece the user can touch, holding an id, its cell, a solution order, a
 * result, a tag, fail and success image names and solution text per language. getLocalizedSolution
 * reads DictSolution with the active language in upper case and returns the text in upper case.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class ElementTouchable : Element
{
	private int result;
	private string resultPosition;
    private string id;
   
    private int valueTag;
    private int orderSolution;

	private ElementCelda celda;


    /// <summary>
    /// Both image names start empty rather than null.
    /// </summary>
    string failImageName = "";
    string successImageName = "";

    public string FailImageName
    {
        get
        {
            return this.failImageName;
        }

        set
        {
            failImageName = value;
        }
    }

    public string SuccessImageName
    {
        get
        {
            return this.successImageName;
        }

        set
        {
            successImageName = value;
        }
    }


    public ElementCelda Celda
    {
		get 
		{
			return this.celda;
		}
		set 
		{
			celda = value;
		}
	}

    public string Id
    {
        get
        {
            return this.id;
        }
        set
        {
            id = value;
        }
    }

    /// <summary>
    /// Exposes posInitialX, which is not declared in this class and so comes from Element.
    /// </summary>
    public float PosInitialX
    {
        get
        {
            return this.posInitialX;
        }
        set
        {
            posInitialX = value;
        }
    }

    /// <summary>
    /// Keys and values are typed as object; lookups use the upper-cased language string and
    /// ToString on the value.
    /// </summary>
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
    /// Unlike ElementStatic's version, the result is upper-cased, so a stored "casa" comes back as
    /// "CASA"; a missing language gives "".
    /// </summary>
    public string getLocalizedSolution()
    {
        string solution = "";
        if (dictSolution.ContainsKey(GameState.Instance.ActiveUserLanguaje.ToUpper())){
            solution = dictSolution[GameState.Instance.ActiveUserLanguaje.ToUpper()].ToString().ToUpper();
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
    public int OrderSolution
    {
        get
        {
            return this.orderSolution;
        }

        set
        {
            orderSolution = value;
        }
    }
}
