/*
 * A thrown explosive that counts up a timer each frame and detonates once, either when the timer
 * passes _timerMax or when the grenade drops below height 2.7. On detonation it spawns a ground or
 * air explosion effect and plays a sound. It then damages every unit of the opposing side within
 * 12 units, scaling the damage by how few player troops remain, and destroys itself. IsEnemy
 * decides which side's units are hit.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

//simply working grenade script
public class Grenade : MonoBehaviour {
    [SerializeField]
    private string explosionPath = "Game/Explosion2";
    [SerializeField]
    private string explosionPathAir = "Game/Explosion2Air";
    [SerializeField]
    private float _timerMax = 1.3f;
    [SerializeField]
    private float damageMultiplier = 1f;
    [SerializeField]
    private bool _playExplSound = true;

    private float _timer = 0;

    public bool IsEnemy = false;

    [SerializeField]
    private bool _extraTankDamage = false;

    void Start() {
        
    }

    void Update() {
        _timer += Time.deltaTime;
        if (_timer > _timerMax || transform.position.y < 2.7f) {

            // Above height 4.5 the air effect replaces the chosen path, including one set by
            // ExplodeL.
            if (transform.position.y > 4.5f) {
                explosionPath = explosionPathAir;
            }
            GameFactory.CreateGameObject(explosionPath, transform.position, Quaternion.identity);

            if (_playExplSound) {
                GameSounds.Instance.PlayExplosion();
            } else {
                GameSounds.Instance.PlayRifleSound(WeaponTypes.MP5K);
            }

            List<GameObject> units;
            if (IsEnemy) {
                units = GameModel.PlayerAllUnits;
            } else {
                units = GameModel.EnemyAllUnits;
            }

            // Both branches count player troops, and the two factors stack. Below both
            // MinTroopsCountA and MinTroopsCountB, an enemy grenade deals 0.25 times its damage
            // and a player grenade 2.25 times. The field is changed in place, and this runs only
            // once because the object is destroyed in the same frame.
            if (IsEnemy) {
                if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountA) {
                    damageMultiplier *= 0.5f;
                }
                if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountB) {
                    damageMultiplier *= 0.5f;
                }
            } else {
                if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountA) {
                    damageMultiplier *= 1.5f;
                }
                if (GameModel.PlayerTroops.Count < GameModel.MinTroopsCountB) {
                    damageMultiplier *= 1.5f;
                }
            }

            foreach (GameObject go in units) {
                if (go != null) {
                    if (Vector3.Distance(transform.position, go.transform.position) < 12f) {
                        if (go != null) {
                            BaseCharacter baseCharacter = go.GetComponent<BaseCharacter>();
                            if (baseCharacter != null) {
                                // Tanks take far larger base amounts than infantry. For example,
                                // an enemy grenade with both reductions hits a tank for 21.1 *
                                // 0.25 = 5.275.
                                if (IsEnemy) {
                                    if (baseCharacter.IsTank) {
                                        baseCharacter.GrenadeDamage(21.1f * damageMultiplier);
                                    } else {
                                        baseCharacter.GrenadeDamage(1.1f * damageMultiplier);
                                    }
                                } else {
                                    if (baseCharacter.IsTank) {
                                        baseCharacter.GrenadeDamage(20.1f * damageMultiplier);
                                    } else {
                                        baseCharacter.GrenadeDamage(2.1f * damageMultiplier);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            Destroy(this.gameObject);
        }
    }
    
    /// <summary>
    /// Restarts the countdown, which delays detonation by a full _timerMax unless the height check
    /// fires first.
    /// </summary>
    public void Explode() {
        _timer = 0f;
    }

    /// <summary>
    /// Switches to the Explosion3 effect and sets the timer past the default 1.3 limit, so the next
    /// Update detonates.
    /// </summary>
    public void ExplodeL() {
        explosionPath = "Game/Explosion3";
        _timer = 10f;
    }
}
