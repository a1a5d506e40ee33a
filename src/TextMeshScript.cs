/*
 * Sets the renderer's sorting layer and order at start, and shows text with a minus sign in front.
 */
using UnityEngine;

public class TextMeshScript : MonoBehaviour {
	public int SortingOrder;
	public TextMesh myTextMesh;
	public string SortingLayerName = "ui";
	
	void Start () {
		MeshRenderer rend = GetComponent<MeshRenderer>();
		rend.sortingLayerName = SortingLayerName;
		rend.sortingOrder = SortingOrder;
	}

	public void SetText(string s) {
		myTextMesh.text = "-" + s;
	}
}
