/*
 * Swaps the mesh shown by a MeshFilter between a normal and a bloody version, starting normal and
 * switching once SetBloody is called.
 */
using UnityEngine;

public class BloodyMesh : MonoBehaviour
{
    [SerializeField]
    private MeshFilter _meshFilter;
    [SerializeField]
    private Mesh _mesh;
    [SerializeField]
    private Mesh _meshBloody;

    private int _index;
	// Use this for initialization
	void Start () 
	{
		_meshFilter.sharedMesh = _mesh;
	}
	
    public void SetBloody()
	{
		_meshFilter.sharedMesh = _meshBloody;
    }

}
