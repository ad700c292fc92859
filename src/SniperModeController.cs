/*
 * Runs the sniper view's shooting: a magazine sized by the bullet icons, one centre-screen raycast
 * per shot, and the swap between the shoot and reload buttons. OnButtonShoot spends a round, adds
 * a SniperRecoil component and refreshes the icons. It then turns the hit into a ground impact
 * effect or into damage to nearby enemies. Emptying the magazine hides shoot and shows reload, and
 * OnButtonReload refills it and reverses that swap.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SniperModeController : MonoBehaviour {
    [SerializeField]
    private JoystickUI _joystickUI = null;

    [SerializeField]
    private GameObject[] _bulletIcons = null;
    /// <summary>
    /// Rounds left; the maximum is the number of bullet icons, set in Start and on reload.
    /// </summary>
    private int _bulletCount = 0;

    [SerializeField]
    private GameObject _buttonReload = null;
    [SerializeField]
    private GameObject _buttonShoot = null;

    private float _speed = 1000.0f;
    private Vector3 _translateVector = Vector3.zero;

    void Start() {
        _bulletCount = _bulletIcons.Length;
    }

    void Update() {

    }

    public void OnButtonShoot() {
        if (_bulletCount > 0) {
            _bulletCount--;
            this.gameObject.AddComponent<SniperRecoil>();

            GameSounds.Instance.PlaySniperRifleSound();
            UpdateAmmoCount();

            // The ray passes through the exact screen centre, and only hits within 100 units
            // count.
            Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100)) { 
                if (hit.collider != null) {
                    // Hits below y 3.5 spawn the rock impact effect, turned -90 on x and pinned to
                    // y 3.04; higher hits are checked against enemies instead.
                    if (hit.point.y < 3.5f) {
                        GameObject bulletHole = GameFactory.CreateGameObject("Game/GroundRockHit", hit.point, Quaternion.identity);
                        bulletHole.transform.eulerAngles = new Vector3(-90, 0, 0);
                        bulletHole.transform.position = new Vector3(bulletHole.transform.position.x, 3.04f, bulletHole.transform.position.z);
                    }
                    else {
                        List<GameObject> enemies = GameModel.EnemyAllUnits;
                        foreach (GameObject enemy in enemies) {
                            // The hit point is flattened to y 0 while the enemy position keeps its
                            // own y, and every enemy within 5 units takes damage, so one shot can
                            // hurt several.
                            var contactPoint = hit.point;
                            contactPoint.y = 0;

                            if (enemy != null && Vector3.Distance(contactPoint, enemy.transform.position) < 5f) {
                                Character enemyCharacter = enemy.GetComponent<Character>();

                                if (enemyCharacter != null) {
                                    var bloodSplashPoint = hit.point;
                                    bloodSplashPoint.x = enemyCharacter.transform.position.x;
                                    bloodSplashPoint.z = enemyCharacter.transform.position.z;
                                    // Integer Random.Range excludes its max, so base damage is
                                    // 50–149; a hit within 2 units of the health bar adds 20–49,
                                    // for 70–198 in total.
                                    enemyCharacter.lives -= Random.Range(50, 150);

                                    if (Vector3.Distance(hit.point, enemyCharacter.healthbar.transform.position) < 2.0f) {
                                        enemyCharacter.lives -= Random.Range(20, 50);
                                    }

                                    GameObject blood = GameFactory.CreateGameObject("Game/BloodRedDarker", bloodSplashPoint, Quaternion.identity);
                                    blood.transform.eulerAngles = new Vector3(-90, 0, 0);
                                }
                            }
                        }
                    }
                }
            }
        }
        else {
            GameSounds.Instance.PlayDryFireSound();
        }

        // Checked after both branches, so a dry fire also leaves the reload button showing.
        if (_bulletCount == 0) {
            _buttonReload.SetActive(true);
            _buttonShoot.SetActive(false);
        }
    }

    public void OnButtonReload() {
        _bulletCount = _bulletIcons.Length;
        _buttonReload.SetActive(false);
        UpdateAmmoCount();
        GameSounds.Instance.PlayReload();
        _buttonShoot.SetActive(true);
    }

    /// <summary>
    /// Shows the first _bulletCount icons and hides the rest; for example, 3 rounds out of 5 leaves
    /// icons 0–2 visible.
    /// </summary>
    private void UpdateAmmoCount() {
        for (int i = 0; i < _bulletIcons.Length; i++) {
            _bulletIcons[i].SetActive(i < _bulletCount);
        }
    }

    public void OnButtonBack() {
        GameController.Instance.OnButtonBackToSpectatorMode();
    }
}
