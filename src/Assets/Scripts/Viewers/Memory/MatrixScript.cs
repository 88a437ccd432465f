/*
 * Whole maze matrix of one page, built from a dictionary that maps group names to group
 * dictionaries. Groups are reached by a numeric index turned into a string key, starting at 0, so
 * the first hasNextGroup selects group "1". Moving to a group also advances that group's stroke,
 * so the group and stroke become current together. AllElements gathers every element of every
 * group into a fresh list on each read.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatrixScript
{
    private MatrixGroupScript currentGroup;
    private int currentGroupIndex;

    private Dictionary<string, MatrixGroupScript> groups = new Dictionary<string, MatrixGroupScript>();
    private List<ElementMatrixCell> allElements = new List<ElementMatrixCell>();

    public MatrixScript(Dictionary<object, object> matrixDic)
    {
        foreach (string nameGroup in matrixDic.Keys)
        {
            MatrixGroupScript group = new MatrixGroupScript((Dictionary<object, object>)matrixDic[nameGroup]);
            groups.Add(nameGroup, group);
        }
    }

    //Getters y setters
    public Dictionary<string, MatrixGroupScript> Groups
    {
        get
        {
            return groups;
        }

        set
        {
            groups = value;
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

    //Funcion para guardar en all Elements todos los elemements de todos los grupos que tenga
    private List<ElementMatrixCell> getAllElements()
    {
        List<ElementMatrixCell> elements = new List<ElementMatrixCell>();

        foreach (object group in groups.Values)
        {
            // Logs each group before the elements are collected.
            Debug.Log("value -> " + group.ToString());
        }


        foreach (string groupIndex in groups.Keys)
        {
            
            foreach (ElementMatrixCell cell in groups[groupIndex].AllElements)
            {
                elements.Add(cell);
            }
        }
        return elements;
    }

    public MatrixGroupScript CurrentGroup
    {
        get
        {
            return currentGroup;
        }

        set
        {
            currentGroup = value;
        }
    }

    //Metodo para settear el current group
    public void setCurrentGroupWithIndex(int index)
    {
        currentGroupIndex = index;
        // Throws KeyNotFoundException when no group has that number.
        currentGroup = groups[currentGroupIndex.ToString()];
    }

    public void nextGroup()
    {
        currentGroupIndex += 1;
        currentGroup = groups[currentGroupIndex.ToString()];
        // The new group's stroke index moves on from wherever it stands; for a fresh group at 0
        // this selects stroke "1".
        currentGroup.nextStroke();
    }

    public bool hasNextGroup()
    {
        string nextIndex = (currentGroupIndex + 1).ToString();
        // Returning true also means the next group is now current.
        if (groups.ContainsKey(nextIndex))
        {
            nextGroup();
            return true;
        }
        else
        {
            return false;
        }
    }

    public int getCurrentGroupIndex()
    {
        return currentGroupIndex;
    }
}
