/*
 * Each frame, once lives reaches zero or below, spawns the optional fracture prefab and an
 * explosion three units above the object, sets Manager.victory if configured on an "Enemy
 * Castle"-tagged object, then destroys itself.
 */
using UnityEngine;

public class Castle : MonoBehaviour {

    public float lives;
    public float size;
    public GameObject fracture;
    [SerializeField]
    bool _victoryOnDestroy;
	
	// Update is called once per frame
	void Update () {
        if (lives<=0)
        {
            lives = 0f;
            // Objects named "Castle gate" or "1" get an unrotated fracture, while the others copy
            // only the Y rotation and drop pitch and roll.
            if (fracture && this.gameObject.name != "Castle gate" && this.gameObject.name != "1")
            {
                Instantiate(fracture, transform.position, Quaternion.Euler(0, transform.eulerAngles.y, 0));
            }
            else if (fracture)
            {
                Instantiate(fracture, transform.position, Quaternion.Euler(0, 0, 0));
            }
            Vector3 pos = transform.position;
            pos.y += 3f;
            GameFactory.CreateGameObject("Game/Explosion", pos);
            if (_victoryOnDestroy && tag == "Enemy Castle")
            {
                Manager.victory = true;
            }
            Destroy(gameObject);
        }
	}
}
