/*
 * Unity's Start, Update, OnEnable and OnDisable only forward to the abstract hooks that subclasses
 * implement. Damage lowers lives, shows the health bar and then calls the OnRecieveDamage hook.
 * GrenadeDamage lowers lives with no UI update or hook and only raises the _grenadeDeath flag.
 * findCurrentOpponent scans GameModel's shared unit lists and tells the subclass about a new
 * target through SetNewOpponent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Shared part of every unit: lives, side, health bar and the search for the nearest opponent.
/// The life cycle is handed on to the abstract On* methods of Character and TurretCharacter.
/// </summary>
public abstract class BaseCharacter : MonoBehaviour
{
    public float lives = 100;
    [HideInInspector]
    public float startLives;
    public UnitTypes UnitType;
    public bool IsTank;

    [HideInInspector]
    public Transform currentTarget;
    [HideInInspector]
    public NavMeshAgent agent;
    [HideInInspector]
    public GameObject health;
    [HideInInspector]
    public GameObject healthbar;
    [HideInInspector]
    public GameObject selectedObject;
    [HideInInspector]
    public List<GameObject> enemies;
    [HideInInspector]
    public bool goingToClickedPos;

    protected bool _isEnemy;
    protected bool _isAlly;
    protected bool _grenadeDeath;
    /// <summary>
    /// Distance to currentTarget from the last findCurrentOpponent call, and Infinity before the
    /// first search.
    /// </summary>
    protected float _distOpponent = Mathf.Infinity;
    protected float _distCover = Mathf.Infinity;

    public abstract void OnStart();
    public abstract void OnUpdate();
    public abstract void OnEnableBaseCharacter();
    public abstract void OnDisableBaseCharacter();

    void Start()
    {
        OnStart();
    }

    void Update()
    {
        OnUpdate();
    }

    void OnEnable()
    {
        OnEnableBaseCharacter();
    }

    void OnDisable()
    {
        OnDisableBaseCharacter();
    }

    public virtual void OnRecieveDamage()
    {
    }

    public virtual void SetNewOpponent(Transform opponentTransform)
    {
    }

    public bool IsEnemy()
    {
        return _isEnemy;
    }

    public bool IsAlly()
    {
        return _isAlly;
    }

    public void SetIsEnemy()
    {
        _isEnemy = true;
    }

    public void Damage(float amount)
    {
        lives -= amount;
        if (health != null)
        {
            health.SetActive(true);
            // The slider gets the raw lives value rather than a fraction, so its range must be on
            // the lives scale.
            healthbar.GetComponent<Slider>().value = lives;
        }
        OnRecieveDamage();
    }

    public void GrenadeDamage(float amount)
    {
        lives -= amount;
        // With lives 30 and amount 30, lives becomes 0 and the flag is set; 0.5 left also counts
        // as dead here.
        if (lives < 1)
        {
            _grenadeDeath = true;
        }
    }

    public void RestoreHealth()
    {
        lives = startLives;
        if (health != null)
        {
            healthbar.GetComponent<Slider>().value = lives;
        }
    }

    /// <summary>
    /// Enemies look for the nearest unit of the player and allies, everyone else for the nearest
    /// enemy. With none left, currentTarget is null and _distOpponent is Infinity.
    /// </summary>
    protected void findCurrentOpponent()
    {
        if (IsEnemy())
        {
            enemies = GameModel.AllyAllUnits;
        }
        else
        {
            enemies = GameModel.EnemyAllUnits;
        }

        Transform nearest = null;
        float distance = Mathf.Infinity;
        foreach (GameObject go in enemies)
        {
            // Destroyed units can stay in the shared lists as null entries and are skipped.
            if (go != null)
            {
                float d = Vector3.Distance(transform.position, go.transform.position);
                // Strict less-than keeps the first-listed unit when two are equally near.
                if (d < distance)
                {
                    distance = d;
                    nearest = go.transform;
                }
            }
        }

        _distOpponent = distance;
        // This also fires when the target becomes null after the last opponent is gone.
        if (nearest != currentTarget)
        {
            currentTarget = nearest;
            SetNewOpponent(currentTarget);
        }
    }
}
