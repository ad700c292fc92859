/*
 * Applies per-scene lighting, fog and camera background values from the inspector when the object
 * starts, writing them into the main camera, the global RenderSettings and a light found by name.
 * Nothing is read back or reapplied afterwards, so later edits to these fields have no effect at
 * runtime.
 */
using UnityEngine;

public class AmbientLightSettings : MonoBehaviour
{
    [SerializeField]
    private float ambientIntensity;
    [SerializeField]
    private Color backgroundColor;
    [SerializeField]
    private Color lightDirectionalColor;
    [SerializeField]
    private float lightDirectionalIntensity;
    [SerializeField]
    private Color ambientLight;
    [SerializeField]
    private bool useFog;
    [SerializeField]
    private Color fogColor;
    [SerializeField]
    private float fogStart = 100.0f;
    [SerializeField]
    private float fogEnd = 300.0f;

    //added for the levels
    [SerializeField]		private CameraClearFlags 	_backgroundType = CameraClearFlags.SolidColor	;		
    [SerializeField]		private Material			_skyboxMaterial							;		
    [SerializeField]		private FogMode 			_fogMode 		= FogMode.Linear			;		
    [SerializeField]		private float 				_fogDensity 	= 1.0f						;		



	void Start()
	{
        Camera.main.backgroundColor = backgroundColor;

        RenderSettings.ambientIntensity = ambientIntensity;
        RenderSettings.ambientLight = ambientLight;

        // Requires an active object named exactly "Directional Light" with a Light component; if
        // either is missing, the next line throws.
        Light lightDirectional = GameObject.Find("Directional Light").GetComponent<Light>();
        lightDirectional.color = lightDirectionalColor;
        lightDirectional.intensity = lightDirectionalIntensity;

        RenderSettings.fog = useFog;
        RenderSettings.fogMode      = _fogMode;
        // Start and end distances only matter in Linear fog mode, while density only matters in
        // the exponential modes.
        RenderSettings.fogStartDistance = fogStart;
        RenderSettings.fogEndDistance = fogEnd;
        RenderSettings.fogDensity   = _fogDensity;

		Debug.Log("  RenderSettings.fogMode  = " + RenderSettings.fogMode );

		Camera.main.clearFlags = _backgroundType;
		// The skybox is replaced only in Skybox mode with a material assigned; otherwise the
		// previous RenderSettings skybox stays.
		if (_backgroundType == CameraClearFlags.Skybox  &&  _skyboxMaterial != null)
		{
			RenderSettings.skybox = _skyboxMaterial;
		}
	}

}
