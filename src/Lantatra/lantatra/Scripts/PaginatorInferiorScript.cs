using UnityEngine;

public class PaginatorInferiorScript : MonoBehaviour {

    public GameObject prefabBtn;
    public GameObject parentToAtach;

	// Use this for initialization
	void Start () {
		
	}
    public void paintPages(int pairpages)
    {
        for (int i = 0;i< pairpages/2;i++){
            Debug.Log("pinto bolas");
            GameObject aux = Instantiate(prefabBtn);
            aux.SetActive(true);
            aux.transform.parent = parentToAtach.transform;
            aux.GetComponent<ControBolaScript>().pagina = i;

        }
    }
}
