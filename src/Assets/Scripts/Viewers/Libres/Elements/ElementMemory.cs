using UnityEngine;

/// <summary>
/// Unlike the other element classes this is a MonoBehaviour, so it lives on a GameObject.
/// </summary>
public class ElementMemory : MonoBehaviour {

	private string containerIdReverso;

	private string imageNameReverso;

	// Use this for initialization
	void Start () {
	
	}

	public string ContainerIdReverso {
		get { return this.containerIdReverso; }
		set { this.containerIdReverso = value; }
	}

	public string ImageNameReverso {
		get { return this.imageNameReverso; }
		set { this.imageNameReverso = value; }
	}
}
