using UnityEngine;

public class OrientOnDirection : MonoBehaviour
{
    [SerializeField]
    private Transform _gameObjectToOrient;

    private Vector3 _oldPos;
    // Start is called before the first frame update
    void Start()
    {
        _oldPos = transform.position;
        // Called by name, so renaming the method stops it.
        InvokeRepeating("UpdateOrientation",0f, 0.01f);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void UpdateOrientation()
    {
        // Aims at last tick's position, so this must come before the update below.
        _gameObjectToOrient.LookAt(_oldPos);
        _oldPos = transform.position;
    }
}
