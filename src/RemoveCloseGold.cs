/*
 * On start, destroys every gold resource closer than _goldDist to this object.
 */
using UnityEngine;

public class RemoveCloseGold : MonoBehaviour {

	[SerializeField]
	private float _goldDist = 5;

	void Start ()
	{
		// A copy is iterated so that DestroyGold can change the collection during the loop.
		foreach (GoldResource gr in GameModel.GoldResources.ToArray())
		{
			float dist = Vector3.Distance(
				transform.position, gr.transform.position);
			if (dist < _goldDist) {
				gr.DestroyGold();
			}
		}
	}

}
