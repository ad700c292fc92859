/*
 * Shows a fill level by blending the fill transform's local position and scale between the empty
 * and full poses, starting empty.
 */
using UnityEngine;

public class ResourceBucketVisuals : MonoBehaviour {

	[SerializeField]
	private Transform _fill;
	[SerializeField]
	private Vector3 _scaleEmpty;
	[SerializeField]
	private Vector3 _scaleFull;
	[SerializeField]
	private Vector3 _posEmpty;
	[SerializeField]
	private Vector3 _posFull;
	

	void Start ()
	{
		SetFillPercent(0);
	}

	public void SetFillPercent(float percent){
		// Lerp clamps percent to 0..1, so 0.5 gives the midpoint and 1.5 acts as full.
		_fill.localPosition = Vector3.Lerp(_posEmpty, _posFull, percent);
		_fill.localScale = Vector3.Lerp(_scaleEmpty, _scaleFull, percent);
	}
}
