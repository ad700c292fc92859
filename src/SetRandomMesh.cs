/*
 * On start, assigns a randomly chosen mesh from _meshes to the mesh filter.
 */
using UnityEngine;

public class SetRandomMesh : MonoBehaviour {

	[SerializeField]
	private MeshFilter _meshFilter;
	[SerializeField]
	private Mesh[] _meshes;

	void Start ()
	{
		var id = Random.Range (0, _meshes.Length);
		_meshFilter.sharedMesh = _meshes [id];
	}

	void Update ()
	{
	
	}
}
