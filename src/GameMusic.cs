/*
 * Fades the music toward 0.1 after a win and back to 0.7 at game start, moving at most 0.5 per
 * second; e.g. dropping from 0.7 to 0.1 takes 1.2 seconds.
 */
using UnityEngine;

public class GameMusic : MonoBehaviour
{
    [SerializeField]
    AudioSource _audio;

    float _targetVolume = 0.7f;

    private void OnEnable()
    {
        GameModel.OnPlayerWin += OnWin;
        GameModel.OnStart += OnStart;
    }

    private void OnDisable()
    {
        GameModel.OnPlayerWin -= OnWin;
        GameModel.OnStart -= OnStart;
    }

    void OnWin()
    {
        _targetVolume = 0.1f;
    }

    void OnStart()
    {
        _targetVolume = 0.7f;
    }

    // Update is called once per frame
    void Update()
    {
        _audio.volume = Mathf.MoveTowards(_audio.volume, _targetVolume, 0.5f * Time.deltaTime);
    }
}
