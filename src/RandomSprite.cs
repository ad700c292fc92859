/*
 * Picks a random sprite at start and keeps its index, so SetBloody can swap in the bloody sprite
 * at that same index.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer _spriteRenderer;

	[SerializeField]
	private Sprite[] _sprites;

	[SerializeField]
	private Sprite[] _spritesBloody;

	private int _index;

	// Use this for initialization
	void Start ()
	{
		_index = Random.Range (0, _sprites.Length);
		_spriteRenderer.sprite = _sprites [_index];

	}

	public void SetBloody ()
	{
		// Relies on _spritesBloody matching _sprites index for index.
		_spriteRenderer.sprite = _spritesBloody [_index];
	}
}
