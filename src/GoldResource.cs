/*
 * A collectable gold pile that adds itself to GameModel.GoldResources. CollectResource drains it
 * and shrinks its container, and once the amount drops below zero the pile removes itself from the
 * list and destroys its object.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldResource : MonoBehaviour {
    [SerializeField]
    private Transform _container;

    [SerializeField]
    private float _maxScale = 1f;

    [SerializeField]
    private float _minScale = 0.3f;

    [SerializeField]
    private float _resourceRemaining = 1f;

    private void Start() {
        GameModel.GoldResources.Add(this);
        // Overwrites the inspector value with a random amount from 0.3 to 1.3.
        _resourceRemaining = 0.3f + Random.value * 1f;
        UpdateScale();
    }

    private void Update() {

    }

    public void CollectResource() {
        // Drains 0.01 per second of collection. Called every frame, a pile of 1.0 lasts about 100
        // seconds.
        _resourceRemaining -= Time.deltaTime * 0.01f;

        UpdateScale();

        if (_resourceRemaining < 0f) {
            DestroyGold();
        }
    }

    public void DestroyGold() {
        GameModel.GoldResources.Remove(this);

        if (gameObject != null) {
            Destroy(gameObject);
        }
    }

    private void UpdateScale() {
        if (_container != null) {
            // Lerp clamps t to 0..1, so amounts above 1 show the maximum scale. With the default
            // scales, an amount of 0.5 gives 0.65.
            float curScale = Mathf.Lerp(_minScale, _maxScale, _resourceRemaining);
            _container.localScale = new Vector3(curScale, curScale, curScale);
        }
    }
}
