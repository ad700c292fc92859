/*
 * Flies the rocket forward and blows it up when it drops below a fixed height or is about to touch
 * a collider. Explode damages every enemy unit within 15 units, leaves blood under each hit
 * character and then destroys the rocket.
 */
using UnityEngine;
using System.Collections.Generic;

public class FPSRocket : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(0, 0, 30 * Time.deltaTime);
        // Destroy only takes effect at the end of the frame, so returning here keeps the collision
        // check below from calling Explode a second time.
        if (transform.position.y < 3.3f)
        {
            Explode();
            return;
        }

        Ray ray;
        RaycastHit hitInfo;


        Vector3 fwd = transform.TransformDirection(Vector3.forward);


        ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * .5f, Screen.height * .5f, 0));



        if (Physics.Raycast(transform.position, fwd, out hitInfo, 1) && hitInfo.collider != null)
        {

            if (hitInfo.collider.gameObject != this)
            {
                Explode();
            }
        }
    }

    private void LatePause()
    {
        Debug.Break();
    }

    void Explode()
    {

        GameFactory.CreateGameObject("Game/Explosion2", transform.position, Quaternion.identity);
        GameSounds.Instance.PlayExplosion();


        List<GameObject> allUnits = GameModel.EnemyAllUnits;
        foreach (var unit in allUnits)
        {
            // Only the rocket's height is zeroed, so distance is measured from the ground point
            // under it; e.g. rocket at (10, 5, 0) and unit at (20, 0, 0) gives 10, a hit.
            Vector3 pos = transform.position;
            pos.y = 0;

            if (unit != null && Vector3.Distance(pos, unit.transform.position) < 15 && unit != null)
            {

                Character character = unit.GetComponent<Character>();

                if (character != null)
                {
                    Vector3 touchPoint = transform.position;
                    touchPoint.x = character.transform.position.x;
                    touchPoint.z = character.transform.position.z;

                    // Integer Random.Range excludes the upper bound, so a hit takes 50 to 149
                    // lives, plus 20 to 49 more within 2 units of the health bar.
                    character.lives -= Random.Range(50, 150);
                    if (Vector3.Distance(transform.position, character.healthbar.transform.position) < 2)
                    {
                        character.lives -= Random.Range(20, 50);
                    }

                    GameObject blood;
                    if (character.BloodPrefab != null)
                    {
                        blood = Instantiate(character.BloodPrefab, touchPoint, Quaternion.identity);
                    }
                    else
                    {
                        blood = GameFactory.CreateGameObject("Game/BloodRedDarker", touchPoint, Quaternion.identity);
                    }

                    blood.transform.eulerAngles = new Vector3(-90, 0, 0);
                }
            }
        }

        Destroy(gameObject);
    }
}
