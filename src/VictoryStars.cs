using UnityEngine;

public class VictoryStars : MonoBehaviour
{
    [SerializeField] GameObject[] _stars;

    // Use this for initialization
    void Start ()
    {
        // rand is from 0 to Length-1 and stars 0..rand are lit, so at least one star shows. With
        // three stars, 1, 2 or 3 are equally likely. An empty array shows none.
        int rand = Random.Range(0, _stars.Length);
        for (int i = 0; i < _stars.Length; i++)
        {
            _stars[i].SetActive(false);
            if (i <= rand)
            {
                _stars[i].SetActive(true);
            }
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
