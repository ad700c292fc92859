/*
 * Lets the player drop a healing area with a quick tap once a charge bar is full. The charge
 * refills at 0.3 per second and is mirrored on GameUI's HealthSlider, and HealthBarGlow marks when
 * it is ready. A tap raycasts from the main camera, spawns the effect at the hit point and
 * restores health to player units within 10 units. GameUI.Instance must already be set when this
 * Start runs.
 */
using System.Collections.Generic;
using UnityEngine;

//not nicest code ever, but is working pretty good
public class HealingBuffController : MonoBehaviour {
    private float _timeSincePress = 0f;
    /// <summary>
    /// Starts full, so the first heal is available at once.
    /// </summary>
    private float _chargeProgress = 1f;

    void Start() {
        GameUI.Instance.HealthBarGlow.SetActive(true);
    }

    private void LatePause() {
        Debug.Break();
    }

    void Update() {
        if (_chargeProgress < 1f) {
            // Starting from 0, the charge needs about 3.3 seconds to pass 0.99.
            _chargeProgress += Time.deltaTime * 0.3f;
            if (_chargeProgress > 0.99f) {
                GameUI.Instance.HealthBarGlow.SetActive(true);
            }
        }
        GameUI.Instance.HealthSlider.value = _chargeProgress;

        _timeSincePress += Time.deltaTime;

        // Reset on press so the release check below can measure the hold. A press and release
        // within 0.2 seconds counts as a tap; longer holds such as drags do not.
        if (Input.GetMouseButtonDown(0)) {
            _timeSincePress = 0f;
        }

        var mousePosX = Input.mousePosition.x;
        var mousePosY = Input.mousePosition.y;

        var mouseXPos = mousePosX / Screen.width;
        var mouseYPos = mousePosY / Screen.height;

        // Taps in the top-right corner, above 80% of the height and past 70% of the width, are
        // ignored.
        bool pointerInTopRight = mouseYPos > 0.8f && mouseXPos > 0.7f;

        if (Input.GetMouseButtonUp(0) && _timeSincePress < 0.2f && _chargeProgress > 0.99f && !pointerInTopRight) {
            _timeSincePress = 0f;
            _chargeProgress = 0f;
            GameUI.Instance.HealthBarGlow.SetActive(false);

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            var hit = new RaycastHit();
            if (Physics.Raycast(ray, out hit, 100f)) {
                if (hit.collider != null) {
                    var healingBuff = GameFactory.CreateGameObject("Game/HealingBuff", hit.point, Quaternion.identity);
                    healingBuff.transform.eulerAngles = new Vector3(-90f, 0f, 0f);
                    // The effect's height is fixed at 3.04 whatever the hit point, and the 10-unit
                    // range below is measured from this adjusted position.
                    healingBuff.transform.position = new Vector3(healingBuff.transform.position.x, 3.04f, healingBuff.transform.position.z);
                    
                    List<GameObject> units = GameModel.PlayerAllUnits;
                    foreach (var go in units) {
                        if (go != null) {
                            if (Vector3.Distance(healingBuff.transform.position, go.transform.position) < 10f) {
                                if (go != null) {
                                    Character soldier = go.GetComponent<Character>();
                                    if (soldier != null) {
                                        soldier.RestoreHealth();
                                    }
                                    // A small effect is placed on each unit in range, even one
                                    // without a Character component.
                                    var healingBuffSmall = GameFactory.CreateGameObject("Game/HealingBuffSmall", go.transform.position, Quaternion.identity);
                                    healingBuffSmall.transform.eulerAngles = new Vector3(-90f, 0f, 0f);
                                    healingBuffSmall.transform.position = new Vector3(healingBuffSmall.transform.position.x, 3.04f, healingBuffSmall.transform.position.z);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
