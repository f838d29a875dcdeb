/*
 * A short time after start or re-enable, points the VideoPlayer on this object at the first active
 * camera tagged MainCamera, falls back to Camera.main if none is found, and starts playback if it
 * is stopped.
 */
using UnityEngine;
using UnityEngine.Video;

public class VideoCameraFixer : MonoBehaviour
{
    private VideoPlayer _videoPlayer;

    void Start()
    {
        _videoPlayer = GetComponent<VideoPlayer>();

        StartCoroutine(ForceFixCoroutine());
    }

    void OnEnable()
    {
        // On the first enable Start has not run yet and _videoPlayer is null, so only Start
        // launches the coroutine that time.
        if (_videoPlayer != null) StartCoroutine(ForceFixCoroutine());
    }

    System.Collections.IEnumerator ForceFixCoroutine()
    {
        yield return new WaitForSeconds(0.2f);

        _videoPlayer.targetCamera = null;

        Camera[] allCams = Object.FindObjectsOfType<Camera>();
        
        foreach (Camera cam in allCams)
        {
            if (cam.isActiveAndEnabled && cam.tag == "MainCamera")
            {
                _videoPlayer.targetCamera = cam;
                Debug.Log("<color=cyan>[VideoFixer]</color> Нашел активную MainCamera: " + cam.name);
                break;
            }
        }

        if (_videoPlayer.targetCamera == null)
        {
            _videoPlayer.targetCamera = Camera.main;
        }

        if (!_videoPlayer.isPlaying)
        {
            _videoPlayer.Play();
        }
    }
}
