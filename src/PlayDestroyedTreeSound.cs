/*
 * Plays the tree-break sounds once, when this object starts.
 */
using UnityEngine;

public class PlayDestroyedTreeSound : MonoBehaviour {

	void Start ()
	{
		GameSounds.Instance.PlayTreeBreakSounds ();
	}
	
	
	void Update ()
	{
	
	}
}
