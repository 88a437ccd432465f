using UnityEngine;

/// <summary>
/// Only stores one letter and has no behaviour of its own.
/// </summary>
public class CeldaAhorcado : MonoBehaviour
{

    public string letra;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

   

}
