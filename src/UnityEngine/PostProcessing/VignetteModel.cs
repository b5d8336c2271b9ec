using System;
using UnityEngine.Serialization;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public partial class VignetteModel : PostProcessingModel
    {

        [Serializable]
        public partial struct Settings
        {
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
    }
}
