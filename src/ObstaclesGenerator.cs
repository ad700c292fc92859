/*
 * Fills a container that persists across scenes with randomly chosen obstacle prefabs laid out in
 * a row along x, and rebuilds only when the game level changes. Init compares GameModel.Level with
 * the last level built and, if they differ, schedules CreateNewObstacles after a short delay. That
 * method destroys the current children and places Count obstacles stepping right along x. When the
 * back row is enabled it also places ten more stepping left. Each obstacle gets a random z depth
 * and optional y shifts and 90-degree turns.
 */
using UnityEngine;

public class ObstaclesGenerator : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _obstaclesPrefabs;

	[SerializeField]
	private int Count = 60;

	[SerializeField]
	private int ZDistMax = 60;

	[SerializeField]
	private bool _translateRandomY;

	[SerializeField]
	private bool _random90Degree;

	[SerializeField]
	private bool _translateSmallY;

	/// <summary>
	/// Starts at -1, so the first Init builds unless GameModel.Level is itself -1.
	/// </summary>
	private int _currentLevel = -1;

	[SerializeField]
	private float _spacing = 4f;

	[SerializeField]
	private float _spacingFactor = 10f;

	[SerializeField]
	private float _delayTime = 0.01f;

	[SerializeField]
	private bool _useBackAlgo = true;

	void Awake ()
	{
		// Survives scene loads, so the same layout stays in place while the level is unchanged.
		GameObject.DontDestroyOnLoad (gameObject);
	}

	public void Init ()
	{
		if (GameModel.Level != _currentLevel) {
			Invoke ("CreateNewObstacles", _delayTime);
			_currentLevel = GameModel.Level;
		}
	}

	// Use this for initialization
	void Start ()
	{
		Init ();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	private void CreateNewObstacles ()
	{
		//delete current
		foreach (Transform t in transform) {
			Destroy (t.gameObject);
		}

		for (int i = 0; i < Count; i++) {
			Vector3 pos = transform.position;
			int i_prefab = Random.Range (0, _obstaclesPrefabs.Length);
			// Spacing grows with i: with the defaults 4 and 10, obstacle 3 lands between 12 and 42
			// units right of this object.
			pos.x += i * _spacing + i * Random.value * _spacingFactor;
			pos.z += Random.value * ZDistMax;

			if (_translateRandomY) {
				pos.y -= 2f + Random.value * 2f;
			}
			if (_translateSmallY) {
				pos.y += Random.value * 0.1f;
			}

			GameObject obj = GameObject.Instantiate (_obstaclesPrefabs [i_prefab], pos, Quaternion.identity);

			if (_random90Degree && Random.value > 0.5f) {
				obj.transform.Rotate (0, 90, 0);
			}

			obj.transform.parent = transform;
		}

		if (_useBackAlgo) {
			for (int i = 0; i < 10; i++) {
				Vector3 pos = transform.position;
				int i_prefab = Random.Range (0, _obstaclesPrefabs.Length);
				// The left row uses fixed constants: obstacle 0 sits 5 units back, and obstacle 2
				// sits between 13 and 33 units back.
				pos.x -= i * 4 + i * Random.value * 10f + 5;
				pos.z += Random.value * ZDistMax;

				if (_translateRandomY) {
					pos.y -= 2f + Random.value * 2f;
				}
				if (_translateSmallY) {
					pos.y += Random.value * 0.01f;
				}

				GameObject obj = GameObject.Instantiate (_obstaclesPrefabs [i_prefab], pos, Quaternion.identity);

				if (_random90Degree && Random.value > 0.5f) {
					obj.transform.Rotate (0, 90, 0);
				}

				obj.transform.parent = transform;
			}
		}
	}
}
