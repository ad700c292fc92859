/*
 * Publishes itself as the static Instance when it starts.
 */
using UnityEngine;

public class SceneVisuals : MonoBehaviour {

	public static SceneVisuals Instance;

	void Start ()
	{
		Instance = this;
	}


}
