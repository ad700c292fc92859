using UnityEngine;

public class DestructibleObstacle : MonoBehaviour
{
    [SerializeField] private GameObject _destroyedPrefab;
    private bool _created;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        // Destroy takes effect at end of frame, so this flag stops a second trigger from spawning
        // another wreck.
        if (_created)
        {
            return;
        }
        
        if (other.gameObject.tag == "Tank")
        {
            GameObject destructed =Instantiate(_destroyedPrefab, transform.position, transform.rotation);
            // The wreck copies the obstacle's scale.
            destructed.transform.localScale = transform.localScale;
            _created = true;
            Destroy(gameObject);
        }

    }
}
