/*
 * Removes the first-mission tutorial arrow and marks the tutorial as done when a mission is
 * pressed, when the tutorial was already finished, or once the main camera moves more than 10
 * units from its starting spot.
 */
using UnityEngine;

public class TutorialArrowFirstMission : MonoBehaviour
{
    Vector3 _cameraStartPos;

    void OnEnable()
    {
        GameModel.OnPressMission += SetActiveFalse;
    }

    void OnDisable()
    {
        GameModel.OnPressMission -= SetActiveFalse;
    }

    void Start()
    {
        _cameraStartPos = Camera.main.transform.position;

        if (GameModel.TutorialFinished)
        {
            SetActiveFalse();
        }
    }

    void Update()
    {
        if (Vector3.Distance(_cameraStartPos, Camera.main.transform.position) > 10f)
        {
            SetActiveFalse();
        }
    }

    void SetActiveFalse()
    {
        GameModel.FirstMissionPressed = true;
        GameModel.TutorialFinished = true;

        Destroy(gameObject);
    }
}
