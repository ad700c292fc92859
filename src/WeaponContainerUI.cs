/*
 * After StartActionRotate, turns the object 10 degrees at once and then spins it about Y at 30
 * degrees per second. StartActionStill resets it to zero rotation, and before either call Update
 * does nothing.
 */
using UnityEngine;

public class WeaponContainerUI : MonoBehaviour
{
    System.Action _action;

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (_action != null)
        {
            _action();
        }
	}

    public void StartActionRotate()
    {
        _action = ActionRotate;
        transform.Rotate(0f, 10f, 0f);
    }

    public void StartActionStill()
    {
        _action = ActionStill;
        transform.eulerAngles = Vector3.zero;
    }

    void ActionRotate()
    {
        transform.Rotate(0f, 30f * Time.deltaTime, 0f);
    }

    void ActionStill()
    {

    }


}
