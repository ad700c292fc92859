/*
 * SetisEnemy sets the same enemy flag on every grenade in the inspector-assigned array.
 */
using UnityEngine;

public class GrenadeGroup : MonoBehaviour {
    [SerializeField]
    private Grenade[] _grenades;

    public void SetisEnemy(bool isEnemy) {
        for (int i = 0; i < _grenades.Length; i++) {
            _grenades[i].IsEnemy = isEnemy;
        }
    }
}
