// Stands in for the engine's renderers, sprites, camera, video, Animator and audio: state only, nothing drawn or heard.
using System;
using System.Collections.Immutable;

namespace UnityEngine
{
    public class Renderer : Component { public bool enabled = true; }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }

    // The host makes one with new Sprite { name = "..." }.
    public class Sprite : Object { }

    public class LineRenderer : Renderer
    {
        Vector3[] points = { new Vector3(0, 0, 0), new Vector3(0, 0, 1) };
        public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public Vector3 GetPosition(int index) => points[index];
    }

    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (var go in Engine.SceneObjects)
                    if (go.activeInHierarchy && go.CompareTag("MainCamera"))
                        foreach (var cam in go.GetComponents<Camera>())
                            if (cam.enabled) return cam;
                return null;
            }
        }
    }

    // No clips: Play sets the state, parameters are kept (triggers stay set until ResetTrigger and
    // read back through GetBool, as the engine allows). Immutable maps, so a clone made by copying
    // fields never shares its parameters with the original.
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        string state = "";
        ImmutableDictionary<string, object> values = ImmutableDictionary<string, object>.Empty;

        public void Play(string stateName) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
        public void SetTrigger(string name) => values = values.SetItem(name, true);
        public void ResetTrigger(string name) => values = values.SetItem(name, false);
        public void SetBool(string name, bool value) => values = values.SetItem(name, value);
        public bool GetBool(string name) => values.TryGetValue(name, out var v) && v is true;
        public void SetInteger(string name, int value) => values = values.SetItem(name, value);
        public int GetInteger(string name) => values.TryGetValue(name, out var v) && v is int i ? i : 0;
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) => this.state = state;
        // The short name or the one with the layer in front ("Base Layer.walk").
        public bool IsName(string name) => state != "" && (name == state || name == "Base Layer." + state);
    }

    // The host makes one with new AudioClip { name = "...", length = seconds }.
    public class AudioClip : Object { public float length; }

    // isPlaying holds while the clip (or a one-shot) still has scaled time to run, or for good when looping.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float vol = 1f, clipEnd = -1f, oneShotEnd = -1f;
        bool playing;

        public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
        public bool isPlaying => isActiveAndEnabled && (Time.time < oneShotEnd || playing && clip != null && (loop || Time.time < clipEnd));

        public void Play()
        {
            if (clip == null || !isActiveAndEnabled) return;
            playing = true;
            clipEnd = Time.time + clip.length;
        }
        public void Stop() { playing = false; oneShotEnd = -1f; }
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null && isActiveAndEnabled) oneShotEnd = Math.Max(oneShotEnd, Time.time + clip.length);
        }
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Behaviour
    {
        public Camera targetCamera;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }
}
