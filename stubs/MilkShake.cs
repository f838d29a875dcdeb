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

    /// <summary>Shakes its own object about where it stood when the shake began.</summary>
    public class Shaker : MonoBehaviour
    {
        private readonly List<ShakeInstance> shakes = new List<ShakeInstance>();
        private bool shaken;
        private Vector3 rest;

        public ShakeInstance Shake(ShakePreset preset)
        {
            if (!shaken) rest = transform.localPosition;
            shaken = true;
            var shake = new ShakeInstance(preset);
            shakes.Add(shake);
            return shake;
        }

        private void LateUpdate()
        {
            if (!shaken) return;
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
            shaken = shakes.Count > 0;
            transform.localPosition = rest + offset;
        }

        private void OnDisable()
        {
            if (shaken) transform.localPosition = rest;
            shaken = false;
            shakes.Clear();
        }
    }
}
