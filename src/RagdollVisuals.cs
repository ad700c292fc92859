/*
 * Copies another character's visual choices onto this ragdoll, pairing each field array with the
 * matching source array by position: material indices, kept-object indices, meshes and weapon
 * items.
 */
using UnityEngine;

public class RagdollVisuals : MonoBehaviour {

	public SetRandomMaterial[] RandomMaterialsSetters;
	public LeaveOneRemaining[] LeaveOneRemainingSetters;
	public GameObject[] PossiblyDestroyed;
	public MeshFilter[] RandomMeshFilters;
	public AddRandomMeleeWeaponPrefabs[] AddRandomMeleeWeapons;

	public void SetMaterials(SetRandomMaterial[] setRandomMaterials, LeaveOneRemaining[] leaveOneRemainingSetters,
	                         GameObject[] possiblyDestroyed, MeshFilter[] randomMeshFilters, AddRandomMeleeWeaponPrefabs[] addRandomMeleeWeapons)
	{
	
		// Each loop runs over the field array's length, so every source array must be at least
		// that long.
		for (int i = 0; i < RandomMaterialsSetters.Length; i++) {
			RandomMaterialsSetters[i].SetMaterial(setRandomMaterials[i].Index);
		}
	
		for (int i = 0; i < LeaveOneRemainingSetters.Length; i++) {
			LeaveOneRemainingSetters[i].Index = leaveOneRemainingSetters[i].Index;
		}

	
		// A destroyed source object compares equal to null in Unity, so the matching ragdoll part
		// is destroyed as well.
		for (int i = 0; i < PossiblyDestroyed.Length; i++) {
			if (possiblyDestroyed[i]==null) 
			{
				Destroy(PossiblyDestroyed[i]);
			}
		}

	
		for (int i = 0; i < RandomMeshFilters.Length; i++) {
			RandomMeshFilters[i].sharedMesh = randomMeshFilters[i].sharedMesh;
		}
	
		for (int i = 0; i < AddRandomMeleeWeapons.Length; i++) {
			AddRandomMeleeWeapons[i].SetItem(addRandomMeleeWeapons[i].Index);
		}
	}
}
