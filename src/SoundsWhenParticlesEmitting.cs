/*
 * Fades an AudioSource in and out to follow whether a particle system is emitting. Update runs the
 * current state delegate, and each state ramps the volume while watching emission.enabled to
 * switch to the other state. Start silences the source and enters the off state first.
 */
using System;
using UnityEngine;

public class SoundsWhenParticlesEmitting : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem _particleSystem;

    [SerializeField]
    private AudioSource _audioSource;

    [SerializeField]
    private Action _action;

    [SerializeField]
    private float _maxVolume = 1f;

    private void Start()
    {
        _audioSource.volume = 0;
        StartActionOff();
    }

    private void Update()
    {
        _action.Invoke();
    }

    private void StartActionOff()
    {
        _action = ActionOff;
    }

    private void StartActionOn()
    {
        _action = ActionOn;
    }

    private void ActionOff()
    {
        if (_audioSource.volume > 0)
        {
            // Volume changes by one unit per second, so going from 0 to 1 takes about a second,
            // and the last step can overshoot by one frame's amount.
            _audioSource.volume -= Time.deltaTime;
        }

        if (_particleSystem.emission.enabled)
        {
            StartActionOn();
        }
    }

    private void ActionOn()
    {
        if (_audioSource.volume < _maxVolume)
        {
            _audioSource.volume += Time.deltaTime;
        }

        if (!_particleSystem.emission.enabled)
        {
            StartActionOff();
        }
    }

}
