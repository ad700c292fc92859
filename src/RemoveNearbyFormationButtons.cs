/*
 * On start, hides each formation button within 10 units whose z offset is under 8, then removes
 * this component after 0.1 s.
 */
using UnityEngine;

public class RemoveNearbyFormationButtons : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		Invoke ("LateDestroy", 0.1f);

		//disable all nearby
		for (int i = 0; i < FormationButtonsVisuals.Instance.Buttons.Count; i++) {
			// Null entries are skipped, and a button is hidden only if it passes both the distance
			// test and the z test.
			if (FormationButtonsVisuals.Instance.Buttons [i] != null && Vector3.Distance (transform.position, FormationButtonsVisuals.Instance.Buttons [i].transform.position) < 10f) {
				if (Mathf.Abs ((transform.position - FormationButtonsVisuals.Instance.Buttons [i].transform.position).z) < 8f)
					FormationButtonsVisuals.Instance.Buttons [i].SetActive (false);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	private void LateDestroy ()
	{
		Destroy (this);
	}
}
