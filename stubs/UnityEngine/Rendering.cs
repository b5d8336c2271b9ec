// Stand-in for Unity's rendering side (renderers, sprites, textures, materials, particles, animator, lights, gizmos): they hold their state and record what was played or drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }   // in pixels, like Unity
        public float pixelsPerUnit { get; private set; } = 100f;

        // Local bounds in units; the pivot sits at the origin.
        public Bounds bounds => new Bounds(
            new Vector3((rect.width / 2 - pivot.x) / pixelsPerUnit, (rect.height / 2 - pivot.y) / pixelsPerUnit, 0),
            new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, rect = rect, pixelsPerUnit = pixelsPerUnit,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height) };
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTextureScale = source.mainTextureScale; }
        public Color color { get; set; } = Color.white;
        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get; set; } = new Material();
        [NonSerialized] bool instanced;
        // The first use gives this renderer its own copy of the shared material.
        public Material material
        {
            get { if (!instanced) { sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); instanced = true; } return sharedMaterial; }
            set { sharedMaterial = value; instanced = true; }
        }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }

        // Sprite size in units times the world scale, centred at the object's position.
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return new Bounds(transform.position, Vector3.zero);
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(
                    Mathf.Abs(sprite.rect.width / sprite.pixelsPerUnit * s.x), Mathf.Abs(sprite.rect.height / sprite.pixelsPerUnit * s.y), 0));
            }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, Math.Max(0, value));
        }
        public void SetVertexCount(int count) => positionCount = count;
        // Out-of-range indices are ignored (Unity logs an error).
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < positions.Length) positions[index] = position; }
        public Vector3 GetPosition(int index) => index >= 0 && index < positions.Length ? positions[index] : Vector3.zero;
        public void SetPositions(Vector3[] newPositions) { Array.Copy(newPositions, positions, Math.Min(newPositions.Length, positions.Length)); }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Light : Behaviour { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public Color startColor { get; set; } = Color.white;
        public float startSpeed { get; set; } = 5f;
        public uint randomSeed { get; set; }
        [NonSerialized] public int playCount;   // stand-in reader: Play calls on this system

        public void Play() { isPlaying = true; playCount++; }
        public void Stop() { isPlaying = false; }
    }

    // Holds the parameters set on it; there is no state machine.
    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, object> parameters;
        Dictionary<string, object> P => parameters ??= new Dictionary<string, object>();
        T Get<T>(string name) => P.TryGetValue(name, out object v) && v is T t ? t : default;

        public void SetBool(string name, bool value) => P[name] = value;
        public void SetInteger(string name, int value) => P[name] = value;
        public void SetFloat(string name, float value) => P[name] = value;
        public void SetTrigger(string name) => P[name] = true;
        public bool GetBool(string name) => Get<bool>(name);
        public int GetInteger(string name) => Get<int>(name);
        public float GetFloat(string name) => Get<float>(name);
    }

    public struct AnimatorStateInfo { }

    public class ScriptableObject : Object { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // Records each draw call with the colour current at the time.
    public static class Gizmos
    {
        public struct Call { public string kind; public Vector3 a, b; public float radius; public Color color; }
        public static Color color { get; set; } = Color.white;
        public static readonly List<Call> calls = new List<Call>();   // stand-in reader
        public static void DrawSphere(Vector3 center, float radius) => calls.Add(new Call { kind = "Sphere", a = center, radius = radius, color = color });
        public static void DrawLine(Vector3 from, Vector3 to) => calls.Add(new Call { kind = "Line", a = from, b = to, color = color });
        public static void DrawCube(Vector3 center, Vector3 size) => calls.Add(new Call { kind = "Cube", a = center, b = size, color = color });
    }
}
