/*
 * On start, creates eight Gold0 objects through GameFactory. Each is placed within 20 units of
 * this object on x and z, keeps this object's height and gets a random yaw.
 */
using UnityEngine;

public class GoldField : MonoBehaviour {
    [SerializeField]
    private bool _isPlayerGold = true;

    private float radius = 20f;

    private void Start() {
        int count = 8;

        for (int i = 0; i < count; i++) {
            CreateGold();
        }
    }

    private void CreateGold() {
        Vector3 pos = transform.position;
        pos.x += Random.Range(-radius, radius);
        pos.z += Random.Range(-radius, radius);

        GameObject gold = GameFactory.CreateGameObject("Game/Gold/Gold0", pos);
        gold.transform.Rotate(0, Random.Range(0, 360), 0);
    }
}
