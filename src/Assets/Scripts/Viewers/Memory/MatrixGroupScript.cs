/*
 * One group of strokes, built from a dictionary that maps stroke names to stroke dictionaries.
 * Strokes are reached by a numeric index turned into a string key, so names must be "1", "2" and
 * so on. The index starts at 0, so the first nextStroke selects "1". hasNextStroke advances to the
 * next stroke whenever it returns true. AllElements rebuilds a fresh list from all strokes on
 * every read.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatrixGroupScript
{
    private MatrixStrokeScript currentStroke;
    private int currentStrokeIndex;

    private Dictionary<string, MatrixStrokeScript> strokes = new Dictionary<string, MatrixStrokeScript>();
    private List<ElementMatrixCell> allElements = new List<ElementMatrixCell>();

    public MatrixGroupScript(Dictionary<object, object> groupDic)
    {
        // Each key is cast to string, so a non-string key throws here.
        foreach (string nameStroke in groupDic.Keys)
        {
            //Con nameMatrixStroke y el diccionario ya se crean los matrixStrokeScripts
            MatrixStrokeScript stroke = new MatrixStrokeScript((Dictionary<object, object>)groupDic[nameStroke]);
            strokes.Add(nameStroke, stroke);
        }
    }

    //Getters y setters
    public Dictionary<string, MatrixStrokeScript> Strokes
    {
        get
        {
            return strokes;
        }

        set
        {
            strokes = value;
        }
    }

    public List<ElementMatrixCell> AllElements
    {
        get
        {
            return getAllElements();
        }

        set
        {
            allElements = value;
        }
    }

    //Funcion para guardar en all Elements todos los elemements de todos las strokes que tenga
    private List<ElementMatrixCell> getAllElements()
    {
        List<ElementMatrixCell> elements = new List<ElementMatrixCell>();
        foreach (MatrixStrokeScript stroke in strokes.Values)
        {
            foreach (ElementMatrixCell cell in stroke.AllElements)
            {
                elements.Add(cell);
            }
        }
        return elements;
    }

    public MatrixStrokeScript CurrentStroke
    {
        get
        {
            return currentStroke;
        }

        set
        {
            currentStroke = value;
        }
    }

    //Metodo para settear el current stroke
    public void setCurrentStrokeWithIndex(int index)
    {
        currentStrokeIndex = index;
        // Throws KeyNotFoundException when no stroke has that number.
        currentStroke = strokes[currentStrokeIndex.ToString()];
    }

    public void nextStroke()
    {
        currentStrokeIndex += 1;
        currentStroke = strokes[currentStrokeIndex.ToString()];
    }

    public bool hasNextStroke()
    {
        string nextIndex = (currentStrokeIndex + 1).ToString();
        // A true result means the next stroke existed and is now current.
        if (strokes.ContainsKey(nextIndex))
        {
            nextStroke();
            return true;
        }
        else
        {
            return false;
        }
    }

    public int getCurrentStrokeIndex()
    {
        return currentStrokeIndex;
    }

    public MatrixStrokeScript getFirstStroke()
    {
    
        // Expects a stroke named "1" to exist.
        return strokes["1"];
    }
}
