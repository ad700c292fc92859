/*
 * Makes a character self-destruct once its current target comes within 6 units. It spawns the
 * explosion prefab, takes 25 lives from each player troop within the same 6-unit radius and then
 * calls Death on the character.
 */
using UnityEngine;

public class ExplodeNearEnemy : MonoBehaviour
{
    [SerializeField] private Character _character;
    [SerializeField] private GameObject _explosion;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (_character.currentTarget != null && Vector3.Distance(transform.position,_character.currentTarget.position)<6)
        {
            Explode();
        }
    }
    private void Explode()
    {
        Instantiate(_explosion,transform.position,Quaternion.identity);
        for (int i = GameModel.PlayerTroops.Count-1; i >= 0; i--)
        {
            // Null entries are skipped, and troops without a Character component take no damage.
            if (GameModel.PlayerTroops[i]!=null && Vector3.Distance(transform.position,GameModel.PlayerTroops[i].position)<6)
            {
                Character character= GameModel.PlayerTroops[i].gameObject.GetComponent<Character>();
                if (character!=null)
                {
                    character.lives -= 25;
                }
               
            }
        }
        _character.Death();
    }



}
