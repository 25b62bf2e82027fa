/*
 * On Awake, bakes every child MeshFilter's shared mesh with its world matrix into one new mesh on
 * this object's MeshFilter, then deactivates those child objects.
 */
using UnityEngine;

public class CombineMeshes : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		MeshFilter[] filters = GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[filters.Length];
		for (int i = 0; i < filters.Length; i++) {
			combine[i].mesh = filters[i].sharedMesh;
			combine[i].transform = filters[i].transform.localToWorldMatrix;
			// This object's own filter is part of the combine too, but it stays active.
			if (filters[i].gameObject != gameObject)
				filters[i].gameObject.SetActive(false);
		}
		
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
	}

}
