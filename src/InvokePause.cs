/*
 * In the editor only, pauses play mode _timeDelay seconds after Start.
 */
using UnityEngine;

public class InvokePause : MonoBehaviour {

    [SerializeField]
    float _timeDelay = 0.2f;

	void Start () {
        if (Application.isEditor) {
            Invoke("Pause",_timeDelay);
        }
	}

    void Pause() {
        Debug.Break();
    }
}
