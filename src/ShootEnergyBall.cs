/*
 * Every two seconds, spawns an energy ball at this position through GameFactory under "Game/" plus
 * the set name, and marks it as enemy fire when the owning character is tagged Enemy.
 */
using UnityEngine;

public class ShootEnergyBall : MonoBehaviour
{
	private float _timer;

	[SerializeField]
	Character _character;

	[SerializeField]
	private string _name = "EnergyBall";

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		_timer += Time.deltaTime;

		if (_timer > 2) {
			EnergyBall ball = GameFactory.CreateGameObject ("Game/" + _name, transform.position).GetComponent<EnergyBall> ();

			if (_character.gameObject.tag == "Enemy") {
				ball.SetIsEnemy ();
			}
			// Set to zero rather than reduced by 2, so frame time beyond the interval is dropped.
			_timer = 0;
		}
	}
}
