/*
 * Init forwards initialization to every active ObstaclesGenerator on this object and its children.
 */
using UnityEngine;


public class ObstacleGeneratorRoot : MonoBehaviour
{
	public BackgroundTypes BackgroundType;

	public void Init ()
	{
		var generators = GetComponentsInChildren<ObstaclesGenerator> ();
		for (int i = 0; i < generators.Length; i++) {
			generators[i].Init ();
		}
	}
}
