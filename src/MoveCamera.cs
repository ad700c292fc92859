/*
 * On a left click whose cursor ray hits any collider, parents the main camera to _root and points
 * the inertia at it.
 */
using UnityEngine;
public class MoveCamera : MonoBehaviour {

	Ray ray;
	RaycastHit hit;
	public Inertia inertia;
	[SerializeField]
	private Transform _root;

	void Update ()
	
	{

		ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast(ray, out hit)) {
			if (Input.GetMouseButtonDown (0)) {
				inertia.refObject = _root;
				Camera.main.transform.SetParent (_root);
			}
		}
	}
}
