// Stand-in for Unity's EventSystem (UnityEngine.EventSystems): the host sets what the pointer is over and what is selected.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
        public bool pointerOverGameObject;   // stand-in: set by the host for the frames it drives
        public GameObject currentSelectedGameObject { get; private set; }

        void Awake() { current = this; }
        void OnEnable() { current = this; }
        void OnDisable() { if (ReferenceEquals(current, this)) current = null; }
        void OnDestroy() { if (ReferenceEquals(current, this)) current = null; }

        public bool IsPointerOverGameObject() => pointerOverGameObject;
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }
}
