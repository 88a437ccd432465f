/*
 * Logs a Rect's width of 50, then after narrowing it to 20 logs its xMax, 10 + 20 = 30.
 */
using UnityEngine;


public class MatrixCellView : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        var line = new Rect(10, 10, 50, 30);
        Debug.Log("width = " + line.width);
        line.width = 20;
        Debug.Log("new max x = " + line.xMax);
        
    }
}
