/*
 * One stroke of the maze, built from a dictionary with lists of start, touch, end and clear cells
 * plus forced cells grouped by the order they must be touched in. forcedOrder counts how many
 * forced sets are done, and CurrentForcedElements returns the set still expected, or an empty list
 * once all are passed. LaberintoScript advances this count as forced cells are touched and resets
 * it to 0 when a stroke is cleared. AllElements joins all lists into a fresh list on every read.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatrixStrokeScript
{
    /// <summary>
    /// Number of forced sets already passed; the set expected next has key forcedOrder + 1.
    /// </summary>
    private int forcedOrder;

    private List<ElementMatrixCell> allElements = new List<ElementMatrixCell>();

    private List<ElementMatrixCell> clearElements = new List<ElementMatrixCell>();
    private List<ElementMatrixCell> endElements = new List<ElementMatrixCell>();
    private List<ElementMatrixCell> startElements = new List<ElementMatrixCell>();
    private List<ElementMatrixCell> touchElements = new List<ElementMatrixCell>();
    private List<ElementMatrixCell> currentForcedElements = new List<ElementMatrixCell>();
    /// <summary>
    /// Maps an order key "1", "2", ... to the cells that must be touched at that step.
    /// </summary>
    private Dictionary<string, List<ElementMatrixCell>> forcedElements = new Dictionary<string, List<ElementMatrixCell>>();

    //Aqui es donde hacemos la conversion de diccionarios a objetos
    public MatrixStrokeScript(Dictionary<object, object> dictionary)
    {
        // All five keys must be present, or the lookup throws KeyNotFoundException. Every entry
        // becomes a new ElementMatrixCell, so the same cell number listed twice gives two objects
        // with their own Tapped flags.
        clearElements = convertToElementsFromDic((List<object>)dictionary["clearElements"]);
        endElements = convertToElementsFromDic((List<object>)dictionary["endElements"]);
        startElements = convertToElementsFromDic((List<object>)dictionary["startElements"]);
        touchElements = convertToElementsFromDic((List<object>)dictionary["touchElements"]);
        forcedElements = convertToForcedElementsFromDic((Dictionary<object, object>)dictionary["forcedElementsDic"]);

    }

    //FUNCIONES QUE USA EL CONSTRUCTOR
    private List<ElementMatrixCell> convertToElementsFromDic(List<object> elementsDicArray)
    {
        List<ElementMatrixCell> elements = new List<ElementMatrixCell>();
        foreach (object elementDic in elementsDicArray)
        {
            elements.Add(new ElementMatrixCell((Dictionary<object, object>)elementDic));
        }
        return elements;
    }

    private Dictionary<string, List<ElementMatrixCell>> convertToForcedElementsFromDic(Dictionary<object, object> elementsDic)
    {
        Dictionary<string, List<ElementMatrixCell>> elements = new Dictionary<string, List<ElementMatrixCell>>();
        // Each order key is cast to string, so a non-string key throws here.
        foreach (string forcedOrder in elementsDic.Keys)
        {
            List<object> elementList = (List<object>)elementsDic[forcedOrder];
            List<ElementMatrixCell> finalElementList = new List<ElementMatrixCell>();

            foreach (object elementDic in elementList)
            {
                finalElementList.Add(new ElementMatrixCell((Dictionary<object, object>)elementDic));
            }
            elements.Add(forcedOrder, finalElementList);
        }
        return elements;
    }

    //Getters y Setters
    public List<ElementMatrixCell> ClearElements
    {
        get
        {
            return clearElements;
        }

        set
        {
            clearElements = value;
        }
    }

    public List<ElementMatrixCell> EndElements
    {
        get
        {
            return endElements;
        }

        set
        {
            endElements = value;
        }
    }

    public List<ElementMatrixCell> StartElements
    {
        get
        {
            return startElements;
        }

        set
        {
            startElements = value;
        }
    }

    public List<ElementMatrixCell> TouchElements
    {
        get
        {
            return touchElements;
        }

        set
        {
            touchElements = value;
        }
    }

    public Dictionary<string, List<ElementMatrixCell>> ForcedElements
    {
        get
        {
            return forcedElements;
        }

        set
        {
            forcedElements = value;
        }
    }

    public List<ElementMatrixCell> CurrentForcedElements
    {
        get
        {
            return getCurrentForcedElements();
        }

        set
        {
            currentForcedElements = value;
        }
    }

    private List<ElementMatrixCell> getCurrentForcedElements()
    {
        // Example with forced sets "1":[A] and "2":[B]: at order 0 this returns [A]; after A,
        // order 1 returns [B]; after B, order 2 finds no "3" and returns an empty list.
        if (forcedElements.ContainsKey((forcedOrder + 1).ToString()))
        {
            return forcedElements[(forcedOrder + 1).ToString()];
        }
        else
        {
            // A new empty list is returned on each call, so adding to it changes nothing in the
            // stroke.
            return new List<ElementMatrixCell>();
        }
    }

    public List<ElementMatrixCell> AllElements
    {
        get
        {
            return this.getAllElements();
        }

        set
        {
            allElements = value;
        }
    }

    private List<ElementMatrixCell> getAllElementsActive()
    {

        List<ElementMatrixCell> elements = new List<ElementMatrixCell>();

        //Se guardan los start
        foreach (ElementMatrixCell element in startElements)
        {
            elements.Add(element);
        }

        //Se guardan los touch
        foreach (ElementMatrixCell element in touchElements)
        {
            elements.Add(element);
        }

        //Se guardan los end
        foreach (ElementMatrixCell element in endElements)
        {
            elements.Add(element);
        }

        //Se guardan los clearelements
        foreach (ElementMatrixCell element in clearElements)
        {
            elements.Add(element);
        }
        //Se guardan los forced elements
        foreach (ElementMatrixCell element in currentForcedElements)
        {
            elements.Add(element);
        }

        return elements;
    }

    private List<ElementMatrixCell> getAllElements()
    {

        // Order is start, touch, end, clear, then the forced cells of every order whatever the
        // current progress. A cell number in several lists appears once per list.
        List<ElementMatrixCell> elements = new List<ElementMatrixCell>();

        //Se guardan los start
        foreach (ElementMatrixCell element in startElements)
        {
            elements.Add(element);
        }

        //Se guardan los touch
        foreach (ElementMatrixCell element in touchElements)
        {
            elements.Add(element);
        }

        //Se guardan los end
        foreach (ElementMatrixCell element in endElements)
        {
            elements.Add(element);
        }

        //Se guardan los clearelements
        foreach (ElementMatrixCell element in clearElements)
        {
            elements.Add(element);
        }
        //Se guardan los forced elements
        foreach (List<ElementMatrixCell> forcedList in forcedElements.Values)
        {
            foreach (ElementMatrixCell element in forcedList)
            {
                elements.Add(element);
            }
        }

        return elements;
    }

    public int ForcedOrder
    {
        get
        {
            return this.forcedOrder;
        }

        set
        {
            forcedOrder = value;
        }
    }

    public void increaseForcerOrder()
    {
        // There is no upper limit; past the last set CurrentForcedElements just stays empty.
        this.forcedOrder += 1;
    }
}
