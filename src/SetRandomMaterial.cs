/*
 * Applies one material from the list to every assigned renderer, chosen at random on start or by
 * index through SetMaterial.
 */
using UnityEngine;

public class SetRandomMaterial : MonoBehaviour {

	[SerializeField]
	private Renderer[] _meshRenderers;
	[SerializeField]
	private Material[] _materialsToSet;
	/// <summary>
	/// RagdollVisuals reads this to copy the same choice onto a ragdoll.
	/// </summary>
	public int Index;
	[SerializeField]
	private bool _setRandomOnStart = true;

	void Start ()
	{
		if (_setRandomOnStart) {
			Index = Random.Range (0, _materialsToSet.Length);
			UpdateVisuals ();
		}
	}

	public void SetMaterial(int index)
	{
		Index = index;
		UpdateVisuals ();
	}

	private void UpdateVisuals ()
	{
		for (int i=0; i < _meshRenderers.Length; i++)
		{
			// A null renderer or a null material slot leaves that renderer unchanged.
			if (_meshRenderers[i] != null && _materialsToSet[Index] != null)
			{
				_meshRenderers [i].sharedMaterial = _materialsToSet [Index];
			}
		}
	}
}
