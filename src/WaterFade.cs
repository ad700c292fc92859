/*
 * Fades the material's alpha up and down forever, with its color fixed to white. Each direction
 * runs until alpha passes its end, then snaps to that end and reverses. At a _speed of 1, a full
 * rise or fall takes about one second.
 */
using UnityEngine;

public class WaterFade : MonoBehaviour
{

    [SerializeField] Material _material;
    [SerializeField] float _speed = 1f;

    System.Action _action;


    void Start()
    {
        StartActionIncrease();
    }

    void Update()
    {
        _action();
    }

    void ActionIncrease()
    {
        _material.color = new Color(1, 1, 1, _material.color.a + Time.deltaTime * _speed);

        if (_material.color.a > 1f)
        {
            StartActionDecrease();
        }
    }

    void ActionDecrease()
    {
        _material.color = new Color(1, 1, 1, _material.color.a - Time.deltaTime * _speed);
        if (_material.color.a < 0f)
        {
            StartActionIncrease();
        }
    }

    void StartActionIncrease()
    {
        _action = ActionIncrease;
        _material.color = new Color(1, 1, 1, 0);
    }

    void StartActionDecrease()
    {
        _action = ActionDecrease;
        _material.color = new Color(1, 1, 1, 1);
    }
}
