/*
 * Holds shared materials, lightsaber sprites and button colors, reached through a static Instance
 * assigned in Start.
 */
using UnityEngine;

public class MaterialsSettings : MonoBehaviour {

	public static MaterialsSettings Instance;
	[SerializeField]
	public Material[] Materials;
	[SerializeField]
	public Sprite[] LightSaberSprites;
	[SerializeField]
	public Color[] ButtonCharacterMainColors;
	[SerializeField]
	public Color[] ButtonCharacterSwordColors;


	void Start () 
	{
		Instance = this;
	}


	void Update () 
	{
	
	}
}
