/*
 * On start, shows the game model's enemy house sprite, or keeps the current sprite if none is set.
 */
using UnityEngine;

public class SetEnemyHouseGameImage : MonoBehaviour {

	[SerializeField]
	private SpriteRenderer _spriteRenderer;

	void Start ()
	{
		if (GameModel.EnemyHouseSprite != null) {
			_spriteRenderer.sprite = GameModel.EnemyHouseSprite;
		}
	}
	

	void Update ()
	{
	
	}
}
