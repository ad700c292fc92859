/*
 * Hides the assigned object when the scene starts and shows it again after the configured delay,
 * 0.05 seconds by default.
 */
using UnityEngine;

public class ActivateAfterTime : MonoBehaviour {

	[SerializeField]
	private GameObject _objectToActivate;
	[SerializeField]
	private float _time = 0.05f;
    
    // Use this for initialization
    private void Start ()
	{
        _objectToActivate.SetActive(false);
        Invoke("Activate", _time);
	}
	
	private void Activate()
	{
        if (_objectToActivate != null)
		{
			_objectToActivate.SetActive(true);
		}
	}	
}
