/*
 * Widens the navigation agent's radius while the character attacks: a per-frame state delegate
 * switches between idle and attack, and entering attack applies the wider radius after _delay.
 */
using UnityEngine;

public class SetAgentRadiusOnAttack : MonoBehaviour {

	[SerializeField]
	private UnityEngine.AI.NavMeshAgent _agent;
	private System.Action _action;
	[SerializeField]
	private Character _character;
	[SerializeField]
	private float _radiusNormal = 1;
	[SerializeField]
	private float _radiusAttack = 2;
	[SerializeField]
	private float _delay = 0.5f;

	void Start ()
	{
		StartActionIdle ();
	}
	
	
	void Update ()
	{
		_action ();
	}

	private void StartActionAttack()
	{
		_action = ActionAttack;
	}

	private void StartActionIdle()
	{
		// Cancelling the pending call keeps an attack that ended within _delay from widening the
		// radius afterwards.
		CancelInvoke("SetRadiusAttack");
		_agent.radius = _radiusNormal;
		_action = ActionIdle;
	}

	private void SetRadiusAttack()
	{
		if (_agent != null) {
			_agent.radius = _radiusAttack;
		}
	}

	private void ActionAttack(){
		if (!_character.IsAttacking)
		{
			StartActionIdle();
		}
	}

	private void ActionIdle(){
		if (_character.IsAttacking)
		{
			Invoke("SetRadiusAttack", _delay);
			StartActionAttack();
		}
	}

}
