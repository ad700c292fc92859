/*
 * Cycles a SpriteRenderer through a sprite array on a timer. It stores the current step method in
 * a delegate, so Update just calls it, and in ping-pong mode the forward and backward steps swap
 * that delegate when they reach an end.
 */
using System;
using UnityEngine;

public class AnimatedSprite : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _spriteRenderer;
    [SerializeField] private Sprite[] _sprites;
    private int _index;

    [SerializeField] private float _timePerFrame = 0.1f;
    private float _timer;
    /// <summary>
    /// Start sets this to the forward step, and each step method replaces it when the direction
    /// reverses.
    /// </summary>
    private Action _action;
    [SerializeField] private bool _pingPong;
    // Start is called before the first frame update
    void Start()
    {
        _action = ActionIncrease;
    }

    // Update is called once per frame
    void Update()
    {
        _action();
        
    }

    private void ActionIncrease()
    {
        // The timer resets to zero instead of subtracting the frame time, so time left over past
        // the threshold is dropped.
        _timer += Time.deltaTime;
        if (_timer > _timePerFrame)
        {
            _timer = 0;
            _index++;
            // With three sprites in ping-pong mode, the indices shown go 1, 2, then index 3 flips
            // the direction without drawing, and the backward step resumes from 2.
            if (_index > _sprites.Length - 1)
            {
                if (_pingPong)
                {
                    _action = ActionDecrease;

                }
                else
                {
                    _index = 0;
                }
            }
            else
            {
                _spriteRenderer.sprite = _sprites[_index];
            }

            
        }

    }
    private void ActionDecrease()
    {
        _timer += Time.deltaTime;
        if (_timer > _timePerFrame)
        {
            _timer = 0;
            _index--;
            // At index -1 the direction flips back and the index is set to 0 without drawing, so
            // the next forward step shows index 1.
            if (_index<0)
            {
                _action = ActionIncrease;

                _index = 0;
            }
            else
            {
                _spriteRenderer.sprite = _sprites[_index];
            }
           


        }
    }
}
