/*
 * Plays the audio source stored at the given index in _audios.
 */
using UnityEngine;

public class BossSounds : MonoBehaviour
{
    [SerializeField] private AudioSource[] _audios = new AudioSource[4];

    public void PlayAudio(int audioNum)
    {
        _audios[audioNum].Play();
    }
}
