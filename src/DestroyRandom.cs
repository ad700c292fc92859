using UnityEngine;

/// <summary>
/// Removes this object, together with its extra objects, with roughly even odds at start.
/// </summary>
public class DestroyRandom : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _additional;

	// Use this for initialization
	void Start ()
	{
		// Random.value is in [0,1], so values just above 0.5 trigger removal.
		if (Random.value > 0.5f) 
		{
			if (_additional != null  &&  _additional.Length > 0) 
			{
				for (int ii = 0 ;  ii < _additional.Length ;  ++ii)
				{
					Destroy (_additional [ii]);
				}
			}
			Destroy (this.gameObject);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
