/*
 * Points a map zone's canvas at the given camera and hides the zone's buttons while it is locked.
 */
using UnityEngine;

public class MapZoneUI : MonoBehaviour
{
    [SerializeField] Canvas _canvas;
    [SerializeField] GameObject _buttons;

    public void Init(Camera camera, bool isLocked)
    {

        _canvas.worldCamera = camera;

        _buttons.SetActive(!isLocked);
    }
}
