/*
 * Stores the vignette settings in one serializable struct whose defaultSettings builds a fresh
 * value on each call. The default is a Classic vignette in opaque black centered at (0.5, 0.5),
 * with intensity 0.45, smoothness 0.2, roundness 1 and full opacity. It has no mask and rounded is
 * off. The model starts with that value, and Reset restores it.
 */
using System;
using UnityEngine.Serialization;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public partial class VignetteModel : PostProcessingModel
    {
        public enum Mode
        {
            Classic,
            Masked
        }

        [Serializable]
        public partial struct Settings
        {
            public Mode mode;
            public Color color;
            public Vector2 center;
            public float intensity;
            public float smoothness;
            public float roundness;
            public Texture mask;
            public float opacity;
            public bool rounded;

            public static Settings defaultSettings
            {
                get
                {
                    return new Settings
                    {
                        mode = Mode.Classic,
                        color = new Color(0f, 0f, 0f, 1f),
                        center = new Vector2(0.5f, 0.5f),
                        intensity = 0.45f,
                        smoothness = 0.2f,
                        roundness = 1f,
                        mask = null,
                        opacity = 1f,
                        rounded = false
                    };
                }
            }
        }

        public Settings settings = Settings.defaultSettings;

        public override void Reset()
        {
            settings = Settings.defaultSettings;
        }
    }
}
