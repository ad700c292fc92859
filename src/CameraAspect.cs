/*
 * At startup, places the camera at one of two fixed local positions chosen by screen aspect ratio.
 * It publishes the chosen position in the static CameraStartPos for other code to read.
 */
using UnityEngine;

public class CameraAspect : MonoBehaviour
{
    [SerializeField] private Camera _camera;
    private Vector3 _defaultPos;
    private Vector3 _farPos;
    public static Vector3 CameraStartPos;
    // Start is called before the first frame update
    void Start()
    {
        _defaultPos = new Vector3(-112.2f,-2.2f,-42.4f);
        _farPos = new Vector3(-111.9f, 2.07f, -46.85f);
        UpdateAspect();
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void UpdateAspect()
    {
        float aspect = (float)Screen.width / Screen.height;
        // Screens wider than 3:2, such as 16:9 (1.78), get the nearer position; 4:3 (1.33) or
        // exactly 1.5 gets the farther one. The check runs once from Start, so later resolution
        // changes are not followed.
        if (aspect>1.5f)
        {
            transform.localPosition = _defaultPos;
            CameraStartPos = _defaultPos;
        }
        else
        {
            transform.localPosition = _farPos;
            CameraStartPos = _farPos;
        }

    }
}
