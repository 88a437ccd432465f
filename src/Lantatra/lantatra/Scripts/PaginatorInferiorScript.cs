/*
 * Builds the bottom paginator with one button per full spread. With 11 pages, pageCount/2 gives 5
 * buttons, numbered 0 to 4, each leading to page i*2.
 */
using UnityEngine;

public class PaginatorInferiorScript : MonoBehaviour {

    public GameObject prefabBtn;
    public GameObject parentToAtach;

	// Use this for initialization
	void Start () {
		
	}
    public void paintPages(int pageCount)
    {
        for (int i = 0;i< pageCount/2;i++){
            Debug.Log("pinto bolas");
            GameObject bola = Instantiate(prefabBtn);
            bola.SetActive(true);
            bola.transform.parent = parentToAtach.transform;
            bola.GetComponent<ControBolaScript>().pagina = i;

        }
    }
}
