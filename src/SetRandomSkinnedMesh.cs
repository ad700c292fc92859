/*
 * Sets a skinned renderer's mesh from _meshes, picked at random on start unless that is disabled,
 * or by SetSkinnedMesh.
 */
using UnityEngine;

public class SetRandomSkinnedMesh : MonoBehaviour {

	[SerializeField]
	private SkinnedMeshRenderer _meshFilter;
	[SerializeField]
	private Mesh[] _meshes;
	public int Index;
	[SerializeField]
	private bool _setRandomOnStart = true;

	void Start ()
	{
		if (_setRandomOnStart) {
			// The integer upper bound is exclusive, so with 3 meshes Index is 0, 1 or 2.
			Index = Random.Range (0, _meshes.Length);
			UpdateVisuals ();
		}
	}

	public void SetSkinnedMesh(int index)
	{
		Index = index;
		UpdateVisuals ();
	}

	private void UpdateVisuals()
	{
		if (_meshFilter != null) {
			_meshFilter.sharedMesh = _meshes [Index];
		}
	}
}
