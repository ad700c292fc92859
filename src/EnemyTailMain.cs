/*
 * Counts up elapsed seconds each frame in a public field other code can read.
 */
using UnityEngine;

public class EnemyTailMain : MonoBehaviour {

    public float LastTailTime;

    void Update()
    {
        LastTailTime += Time.deltaTime;
    }
}
