/*
 * Applies the sorting layer and order set in the inspector to a mesh renderer at start.
 */
using UnityEngine;

public class MeshScript : MonoBehaviour {
	public MeshRenderer myMesh;
	public string SortingLayerName = "particle";
	public int SortingOrder = 10;
	
	void Start () {
		myMesh.sortingLayerName = SortingLayerName;
		myMesh.sortingOrder = SortingOrder;
	}
}
