// Stand-in for Unity's Camera (UnityEngine): an orthographic view of orthographicSize half-height
// centred on the camera, converting world, screen (Screen.width x height) and viewport points.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// Always projects orthographically with no rotation, ignoring orthographic and
        /// fieldOfView, which Unity's Camera uses.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) =>
            transform.position + new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z);
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
    }
}
