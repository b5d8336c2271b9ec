// Stand-in for Unity's old networking base class (UnityEngine.Networking) and UnityEngine.Serialization's FormerlySerializedAs.
using System;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour { }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
        public string oldName { get; }
    }
}
