// Stand-in for the MilkShake camera-shake package: Shaker, ShakePreset and ShakeInstance.
using System.Collections.Generic;
using UnityEngine;

namespace MilkShake
{
    /// <summary>A shake asset: offset of up to Strength, fading to nothing over Duration seconds.</summary>
    public class ShakePreset : ScriptableObject
    {
        public float Strength = 1f;
        public float Duration = 0.5f;
    }

    /// <summary>One running shake, as Shaker.Shake returns it.</summary>
    public class ShakeInstance
    {
        internal readonly ShakePreset Preset;
        internal float Elapsed;
        internal ShakeInstance(ShakePreset preset) => Preset = preset;
    }

    /// <summary>Shakes its own object; moves made by other scripts during a shake are kept.</summary>
    public class Shaker : MonoBehaviour
    {
        private readonly List<ShakeInstance> shakes = new List<ShakeInstance>();
        private bool shaken;
        private Vector3 applied, unshaken, written;

        public ShakeInstance Shake(ShakePreset preset)
        {
            var shake = new ShakeInstance(preset);
            shakes.Add(shake);
            return shake;
        }

        private void LateUpdate()
        {
            if (shakes.Count == 0 && !shaken) return;
            Vector3 offset = Vector3.zero;
            for (int i = shakes.Count - 1; i >= 0; i--)
            {
                ShakeInstance s = shakes[i];
                if (s.Elapsed >= s.Preset.Duration) { shakes.RemoveAt(i); continue; }
                float angle = Random.Range(0f, 2f * System.MathF.PI);
                float size = s.Preset.Strength * (1f - s.Elapsed / s.Preset.Duration);
                offset += new Vector3(System.MathF.Cos(angle), System.MathF.Sin(angle), 0f) * size;
                s.Elapsed += Time.deltaTime;
            }
            Place(shakes.Count > 0, offset);
        }

        private void OnDisable()
        {
            if (shaken) Place(false, Vector3.zero);
        }

        private void Place(bool shaking, Vector3 offset)
        {
            Vector3 now = transform.localPosition;
            // Untouched since our last write: the exact stored position; else last frame's offset comes off.
            if (!shaken || now.x != written.x || now.y != written.y || now.z != written.z) unshaken = now - applied;
            shaken = shaking;
            applied = offset;
            written = unshaken + offset;
            transform.localPosition = written;
        }
    }
}
