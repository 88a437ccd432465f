/*
 * Writes one fixed message to the Unity log when the component starts.
 */
using UnityEngine;


public class testGzipWebGL : MonoBehaviour
{
    void Start()
    {
        Debug.Log("Only for WebGL");
    }

}
