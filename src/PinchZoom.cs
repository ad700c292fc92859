using UnityEngine;

public class PinchZoom : MonoBehaviour
{
	public static PinchZoom Instance;

	private Camera _camera;

	public float perspectiveZoomSpeed = 0.5f;        // The rate of change of the field of view in perspective mode.
	public float orthoZoomSpeed = 0.5f;        // The rate of change of the orthographic size in orthographic mode.

	void Start ()
	{
		_camera = Camera.main;
		Instance = this;
		// Zoom starts disabled and only runs after something enables it through Instance.
		enabled = false;
	}

	void Update ()
	{
		// If there are two touches on the device...
		if (Input.touchCount == 2) {
			// Store both touches.
			Touch touchZero = Input.GetTouch (0);
			Touch touchOne = Input.GetTouch (1);

			// Find the position in the previous frame of each touch.
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

			// Find the magnitude of the vector (the distance) between the touches in each frame.
			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

			// Find the difference in the distances between each frame.
			float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

			// Change the field of view based on the change in distance between the touches.
			_camera.fieldOfView += deltaMagnitudeDiff * perspectiveZoomSpeed;
			// The field of view always ends between 45 and 60 degrees.
			_camera.fieldOfView = Mathf.Clamp (_camera.fieldOfView, 45, 60);
		}
	}
}
