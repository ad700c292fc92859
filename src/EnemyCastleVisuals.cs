/*
 * Exposes the enemy castle's defense, gate and camera-limit transforms through a static instance.
 */
using UnityEngine;

public class EnemyCastleVisuals : MonoBehaviour {

    public static EnemyCastleVisuals Instance;

    public Transform DefensePosOpponent;
    public Transform GatePosEnemy;
    public Transform CameraMaxX;

    void Start()
    {
        // Instance is assigned only in Start, so it stays null until this object's Start has run.
        Instance = this;
    }
}
