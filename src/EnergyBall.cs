/*
 * A homing projectile that picks the nearest unit of the opposing side at Start, flies toward a
 * point two units above it and deals random damage on arrival. _isEnemy picks the side and must be
 * set through SetIsEnemy before Start, because targeting runs only once. NiceDestroy detaches the
 * child particle systems and stops their emission, so trails fade out rather than vanish.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnergyBall : MonoBehaviour
{
    float _timer;
   [SerializeField] private bool _isEnemy;
    private Transform currentTarget;

    // Start is called before the first frame update
    void Start()
    {
        findCurrentTarget();
    }
    public void SetIsEnemy()
    {
        _isEnemy = true;
    }

    private void NiceDestroy()
    {
        ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>();
        if (ps.Length>0)
        {
            for (int i = 0; i < ps.Length; i++)
            {
                ParticleSystem.EmissionModule emissionModule = ps[i].emission;
                emissionModule.enabled = false;
                // DestroyAfterTime is added so the detached particle objects are removed later.
                ps[i].gameObject.AddComponent<DestroyAfterTime>();
                ps[i].transform.parent = null;
            }
            
        }
        Destroy(gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        _timer += Time.deltaTime;


        // A target that no longer exists, or 20 seconds of flight, ends the ball.
        if (currentTarget == null)
        {
            NiceDestroy();
        }
        if (_timer > 20)
        {
            NiceDestroy();
        }
        if (currentTarget != null)
        {
            // The move speed is 10 units per second.
            transform.position = Vector3.MoveTowards(transform.position,currentTarget.position + Vector3.up * 2,2*5*Time.deltaTime);
            Character character= currentTarget.GetComponent<Character>();
            // Coming within 0.2 units counts as a hit. Ordinary targets lose 7 to 14 lives, since
            // integer Random.Range excludes its upper bound. Bot and BotAlien targets take a
            // second roll, 14 to 28 in total. Range(0, 0) returns 0, so skeletons lose nothing.
            if (Vector3.Distance(transform.position,currentTarget.position+Vector3.up*2)<0.2f)
            {
                if (character != null)
                {
                    if (character.UnitType != UnitTypes.Skeleton)
                    {
                        character.lives -= Random.Range(7, 15);
                        if (character.UnitType == UnitTypes.Bot || character.UnitType == UnitTypes.BotAlien)
                        {
                            character.lives -= Random.Range(7, 15);
                        }
                    }
                    else
                    {
                        if (character!=null)
                        {
                            character.lives -= Random.Range(0, 0);
                        }
                    }
                    

                }
                Destroy(gameObject);
            }

        }
    }
    private bool IsEnemy()
    {
        return _isEnemy;
    }

    private void findCurrentTarget()
    {
        List<GameObject> units;
        if (IsEnemy())
        {
            units = GameModel.PlayerAllUnits;
        }
        else
        {
            units = GameModel.EnemyAllUnits;
        }
        float minDistance = Mathf.Infinity;
        foreach (var unit in units)
        {
            // minDistance shrinks with each closer non-null unit, so the scan follows the nearest
            // unit so far.
            if (unit != null && Vector3.Distance(transform.position, unit.transform.position) < minDistance && unit!=null)
            {
                minDistance = Vector3.Distance(transform.position, unit.transform.position);

                // currentTarget == false uses Unity's object-to-bool conversion and holds while no
                // target is set. A closer unit replaces the current target only when that target
                // is more than 2 units from the ball.
                if (currentTarget == false || currentTarget != null && Vector3.Distance(transform.position, currentTarget.position) > 2)
                {
                    currentTarget = unit.transform;
                }

            }
        }
    }
}
