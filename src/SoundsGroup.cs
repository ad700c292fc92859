/*
 * Plays one randomly chosen clip from _soundClips on the first idle AudioSource in a small pool,
 * so overlapping requests go to different sources instead of cutting each other off. The three
 * overloads share the same pick-and-scan logic and differ only in also setting pitch or moving the
 * source. If every source is busy, the request plays nothing.
 */
using UnityEngine;

public class SoundsGroup : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] _soundClips;

    [SerializeField]
    private AudioSource[] _audioSource;

    private float _lastPlayTime;

    public void PlayRandomSound()
    {
        // The integer Range excludes its upper bound, so 4 clips give an index from 0 to 3, and at
        // least one clip is needed.
        int randomIndex = Random.Range(0, _soundClips.Length);
        bool played = false;

        for (int i = 0; i < _audioSource.Length; i++)
        {
            if (!_audioSource[i].isPlaying && !played)
            {
                _audioSource[i].clip = _soundClips[randomIndex];
                _audioSource[i].Play();
                played = true;
            }
        }
    }

    public void PlayRandomSound(float pitch)
    {
        int randomIndex = Random.Range(0, _soundClips.Length);
        bool played = false;

        for (int i = 0; i < _audioSource.Length; i++)
        {
            // Only this overload skips empty slots in the pool.
            if ((_audioSource[i] != null) && (!_audioSource[i].isPlaying && !played))
            {
                _audioSource[i].clip = _soundClips[randomIndex];
                _audioSource[i].Play();
                _audioSource[i].pitch = pitch;
                played = true;
            }
        }
    }

    public void PlayRandomSound(Vector3 soundPosition)
    {
        int randomIndex = Random.Range(0, _soundClips.Length);
        bool played = false;

        for (int i = 0; i < _audioSource.Length; i++)
        {
            if (!_audioSource[i].isPlaying && !played)
            {
                _audioSource[i].clip = _soundClips[randomIndex];
                _audioSource[i].Play();
                _audioSource[i].transform.position = soundPosition;
                played = true;
            }
        }
    }

}
