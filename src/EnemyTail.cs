using UnityEngine;

public class EnemyTail : MonoBehaviour
{
    [SerializeField] private Transform _head;
    [SerializeField] private EnemyTailMain _tailMain;

    float _maxDist = 4.3f;
    // Start is called before the first frame update
    void Start()
    {
        // Detached so the segment lags behind the head. It jumps to the head only when more than
        // 4.3 units away and more than 0.13 s have passed since _tailMain's last jump.
        transform.parent = null;
    }

    // Update is called once per frame
    void Update()
    {
        if(_head == null)
        {
            Destroy(gameObject);
            return;
        }
        if (Vector3.Distance(transform.position, _head.position)>_maxDist  && _tailMain.LastTailTime > 0.13f)
        {
            transform.position = _head.position;
            _tailMain.LastTailTime = 0;
        }
    }
}
