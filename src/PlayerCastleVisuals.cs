/*
 * Exposes the player castle's defense, gate and camera-limit transforms through a static Instance
 * set in Start.
 */
using UnityEngine;

public class PlayerCastleVisuals : MonoBehaviour 
{
	public static PlayerCastleVisuals Instance;
	public Transform DefensePosPlayer;
	public Transform GatePosPlayer;
	public Transform CameraMinX;
	

	void Start () 
	{
		Instance = this;
	}


	void Update () 
	{
	}
}
