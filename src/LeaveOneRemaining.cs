/*
 * On start, destroys every object in the list except the one at Index, and prunes a parallel
 * duplicate list the same way.
 */
using UnityEngine;

public class LeaveOneRemaining : MonoBehaviour 
{
	[SerializeField]
	private GameObject[] _gameObjects;

	[SerializeField]
	private GameObject[] _gameObjectsDuplicate;

	/// <summary>
	/// Unless IsRagdoll is set, Start overwrites this with a random index.
	/// </summary>
	public int Index;
	public bool IsRagdoll = false;

	void Start () 
	{
		if (!IsRagdoll) {
			Index = Random.Range (0, _gameObjects.Length);		
		}

		for (int i=0; i < _gameObjects.Length; i++)
		{
			if (i!=Index) 
			{
				Destroy(_gameObjects[i]);
			}	
		}

		// The duplicate list is pruned only when its length matches the main list.
		if (_gameObjectsDuplicate.Length == _gameObjects.Length) {
			for (int i=0; i < _gameObjectsDuplicate.Length; i++)
			{
				if (i!=Index) 
				{
					Destroy(_gameObjectsDuplicate[i]);
				}	
			}
		}
	}

	void Update () 
	{
	
	}
}
