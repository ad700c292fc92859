/*
 * Forwards OnShoot and OnStop calls to the archer, which fires a visual arrow or forces shooting
 * to stop.
 */
using UnityEngine;

public class ShootArrowAnimationEvent : MonoBehaviour {

	[SerializeField]
	private archer _archer;

	void Start ()
	{
	
	}
	

	void Update ()
	{
	
	}

	public void OnShoot(){
		_archer.ShootVisualArrow();
	}

	public void OnStop(){
		_archer.ForceStopShooting();
	}
}
