/*
 * Spins an object and plays splat sounds and blood while the linked character is attacking, using
 * two delegate states that are picked from IsAttacking each frame. Idle fades the audio out.
 * Rotating fades it in and, once it reaches full volume, paces the splats.
 */
using UnityEngine;
using System;

public class SpikesRotateOnAttack : MonoBehaviour {

    [SerializeField]
    private Vector3 _direction = Vector3.zero;

    private Action _action;

    [SerializeField]
    private Character _character = null;

    [SerializeField]
    private AudioSource _audioSource = null;
    private float _splatTimer = 0;
    [SerializeField]
    private float _maxVolme = 1.0f;
    private float _nextSplatSoundTime = 1f;

	void Start () {
        StartActionIdle();
	}
	
	void Update () {
        _action();
	}

    private void StartActionRotate() {
        _action = ActionRotate;
    }

    private void StartActionIdle() {
        _action = ActionIdle;
    }

    private void ActionRotate() {
        // _direction gives degrees per second on each axis in world space; this frame still runs
        // to the end after switching to idle.
        transform.Rotate(_direction * Time.deltaTime, Space.World);

        if (!_character.IsAttacking) {
            StartActionIdle();
        }

        // Splat timing only advances once the volume reaches _maxVolme, so with no AudioSource no
        // splats play.
        if (_audioSource != null) {
            if (_audioSource.volume < _maxVolme) {
                _audioSource.volume += Time.deltaTime * 2f;
            }
            else {
                _splatTimer += Time.deltaTime;
            }
        }
        
        if (_splatTimer > _nextSplatSoundTime) {
            _splatTimer = 0;
            // The first splat waits 1 s at full volume; later gaps are random, between 0.4 and 0.9
            // s.
            _nextSplatSoundTime = 0.4f + UnityEngine.Random.value * 0.5f;
            GameSounds.Instance.PlaySplatSounds(transform.position);
            if (_character.currentTarget != null) {
                Character characterComponent = _character.currentTarget.GetComponent<Character>();
                // The blood comes from the target's own prefab and is spawned at this object.
                if (characterComponent != null && characterComponent.BloodPrefab != null) {
                    Instantiate(characterComponent.BloodPrefab, transform.position, Quaternion.identity);
                }
            }
        }

    }

    private void ActionIdle() {
        if (_character.IsAttacking) {
            StartActionRotate();
        }

        if (_audioSource != null &&
            _audioSource.volume > 0) {
            _audioSource.volume -= Time.deltaTime * 2f;
        }

    }

}
