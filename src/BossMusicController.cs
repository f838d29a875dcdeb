/*
 * Fades between the level music and the boss music each physics step, in the mode last chosen by
 * the public Start methods; each step moves volume by _rateChange. Start stores the boss source's
 * Inspector volume as the fade-in ceiling and mutes the source. Once the boss clip started by
 * IncreaseBoss stops playing, _bossMusicLooped starts, once for each such start.
 */
using UnityEngine;

public class BossMusicController : MonoBehaviour
{
    [Header("AUDIO SOURCES")]
    [SerializeField] private AudioSource _defaultMusic;
    [SerializeField] private AudioSource _bossMusic;
    [SerializeField] private AudioSource _bossMusicLooped;

    [Header("SETTINGS")]
    [SerializeField] private float _rateChange;
    float _maxVolumeMusic;

    States _musicState = States.Idle;
    enum States
    {
        DecreaseDefault,
        IncreaseBoss,
        DecreaseBoss,
        Idle
    }

    /// <summary>
    /// Set when IncreaseBoss starts the clip, and cleared when the looped source takes over.
    /// </summary>
    bool _isPlaying = false;




    public void StartDecreaseDefault()
    {
        _musicState = States.DecreaseDefault;
    }

    public void StartIncreaseBoss()
    {
        _musicState = States.IncreaseBoss;
    }
    public void StartDecreaseBoss()
    {
        _musicState = States.DecreaseBoss;
    }


    private void DecreaseDefault()
    {
        if (_defaultMusic.volume <= 0)
        {
            return;
        }
        _defaultMusic.volume -= _rateChange;
    } 

    private void IncreaseBoss()
    {
        // Rising stops on the first step at or past the ceiling, so the volume can overshoot it by
        // up to one _rateChange.
        if (_bossMusic.volume >= _maxVolumeMusic)
        {
            return;
        }
        if (!_bossMusic.isPlaying)
        {
            _bossMusic.Play();
            _isPlaying = true;
        }
        _bossMusic.volume += _rateChange;
    } 

    private void DecreaseBoss()
    {
        if (_bossMusic.volume <= 0)
        {
            return;
        }
        // The looped volume drops only while _bossMusic is above zero, so both fall by equal steps
        // and stop on the same step.
        _bossMusic.volume -= _rateChange;
        _bossMusicLooped.volume -= _rateChange;
    }

    private void Start()
    {
        _maxVolumeMusic = _bossMusic.volume;
        _bossMusic.volume = 0;
    }

    private void FixedUpdate()
    {
        if (_musicState == States.DecreaseDefault)
        {
            DecreaseDefault();
        }
        if (_musicState == States.IncreaseBoss)
        {
            IncreaseBoss();
        }
        if (_musicState == States.DecreaseBoss)
        {
            DecreaseBoss();
        }

        print(_bossMusicLooped.isPlaying);

        if(_isPlaying && !_bossMusic.isPlaying)
        {
            _bossMusicLooped.Play();
            _isPlaying = false;
        }  
    }
}
