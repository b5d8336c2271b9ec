using System;

namespace UnityEngine.PostProcessing
{
    // Base of the effect models: an effect that is switched on or off and can go back to its default settings.
    [Serializable]
    public abstract class PostProcessingModel
    {
        public bool enabled;

        public abstract void Reset();
    }
}
