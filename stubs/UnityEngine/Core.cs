// Stand-in for Unity's object model (UnityEngine): Object with Unity's null rules, GameObject,
// Component, Behaviour, MonoBehaviour and the Transform tree. Written from the game's calls; the
// frame loop that drives the scripts is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] readonly int id = ++lastId;
        static int lastId;
        [NonSerialized] string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => id;
        public override string ToString() => name + " (" + GetType().Name + ")";

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) && IsNull(b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => id;

        public static void Destroy(Object o, float t = 0f)
        {
            if (!IsNull(o)) Engine.destroyQueue.Add((o, Time.time + t));
        }

        public static void DestroyImmediate(Object o)
        {
            if (o is GameObject g) g.DestroyNow();
            else if (o is Component c) c.DestroyNow();
            else if (!IsNull(o)) o.destroyed = true;
        }

        /// <summary>
        /// On a child this keeps its whole root tree, whereas Unity accepts only root objects and
        /// warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            if (g) g.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, null, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, null, null, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, null, null, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation, null, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, position, rotation, parent, false);
        public static Object Instantiate(Object original) => Clone(original, null, null, null, false);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation, null, false);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        /// <summary>
        /// Only components are searched, so FindObjectsOfType&lt;GameObject&gt; gives an empty
        /// array here, unlike Unity, which returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var all = new List<T>();
            foreach (GameObject g in Engine.Live())
                foreach (Component c in g.components)
                    if (c is T t && !c.destroyed) all.Add(t);
            return all.ToArray();
        }

        // Instantiate: copies the object's tree, its components and their fields (see CopyFields).
        static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldStays)
        {
            // Any Object that is neither a GameObject nor a Component throws InvalidCastException
            // here, while Unity also copies assets such as clips and materials.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c) CopyFields(c, pair.Value, c.GetType(), map);
            copy.name = source.name + "(Clone)";
            if (parent != null) copy.transform.SetParent(parent, worldStays);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.Activate();
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelfField = source.activeSelfField };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component n;
                if (c is Transform t)
                {
                    if (t.GetType() != typeof(Transform)) copy.ReplaceTransform(t.GetType());
                    n = copy.transform;
                }
                else
                {
                    n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.gameObject = copy;
                    copy.components.Add(n);
                }
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static readonly Assembly engine = typeof(Object).Assembly;

        internal static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    bool own = f.DeclaringType.Assembly == engine;
                    if (!own && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serialized(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, own));
                }
        }

        // The types Unity serializes in a game script's field.
        static bool Serialized(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Nested collections such as int[][] or List<List<int>> count as serialized here,
            // though Unity's serializer skips them.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
            return t.Assembly == engine || (t.IsSerializable && t.Assembly != typeof(object).Assembly);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, bool own)
        {
            switch (v)
            {
                // A null field holding a serializable class stays null in the copy, while Unity's
                // serializer gives the clone a new instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object n) ? n : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, own), i);
                    return arr;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) list.Add(CopyValue(e, map, own));
                    return list;
                case IDictionary d: return Activator.CreateInstance(v.GetType(), d);
                case Delegate _: return v;
            }
            Type t = v.GetType();
            if (t.IsValueType || t.Assembly == typeof(object).Assembly) return v;
            object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, c, t, map);
            return c;
        }
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfField = true, asset, keep;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsAsset => transform.root.gameObject.asset;
        internal bool Live => activeInHierarchy && !IsAsset;
        /// <summary>
        /// Any string is accepted, where Unity reports an error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            // Deactivating only stops the tree's coroutines and calls no OnDisable, and a script
            // that is already awake gets no OnEnable when reactivated; Unity calls both.
            if (value) Activate();
            else foreach (Transform t in transform.Tree()) Engine.StopCoroutines(t.gameObject);
        }

        // Awake (and OnEnable) for the scripts of the tree that became active.
        internal void Activate()
        {
            if (!Live) return;
            foreach (Transform t in transform.Tree())
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components.ToList())
                        if (c is Behaviour b) b.Wake();
        }

        internal void ReplaceTransform(Type type)
        {
            Transform old = transform, n = (Transform)Activator.CreateInstance(type, true);
            n.gameObject = this;
            n.localPositionField = old.localPositionField; n.localRotationField = old.localRotationField; n.localScaleField = old.localScaleField;
            n.parentField = old.parentField;
            if (old.parentField != null) old.parentField.children[old.parentField.children.IndexOf(old)] = n;
            n.children = old.children;
            foreach (Transform c in n.children) c.parentField = n;
            components[0] = n;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) { ReplaceTransform(type); return transform; }
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (Live && c is Behaviour b) b.Wake();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();

        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToList())
                if (c is MonoBehaviour m && !m.destroyed) received |= Engine.Call(m, method, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject g in Engine.Live())
                if (name.Contains('/') ? g.transform.Path().EndsWith(name.TrimStart('/')) : g.name == name) return g;
            return null;
        }
        /// <summary>
        /// An undefined tag just finds nothing here, while Unity throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();

        internal void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform c in transform.children.ToList()) c.gameObject.DestroyNow();
            foreach (Component c in components.Skip(1).ToList()) c.DestroyNow();
            transform.SetParent(null);
            transform.DestroyNow();
            destroyed = true;
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) =>
            transform.Tree().Where(t => includeInactive || t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.GetComponent<T>() is T c && c != null) return c;
            return default;
        }
        public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(method, value, options);

        internal virtual void DestroyNow()
        {
            if (destroyed) return;
            // Only OnDestroy runs, without the OnDisable that Unity sends an enabled script first.
            if (this is Behaviour b && b.awake) Engine.Call(b, "OnDestroy", null, false);
            Engine.StopCoroutines(this);
            go.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool awake, started;
        bool enabledField = true;
        public virtual bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (awake && go.Live) Engine.Call(this, value ? "OnEnable" : "OnDisable", null, false);
            }
        }
        public bool isActiveAndEnabled => enabledField && go.activeInHierarchy;

        internal void Wake()
        {
            if (awake || destroyed) return;
            awake = true;
            Engine.Call(this, "Awake", null, false);
            if (enabledField) Engine.Call(this, "OnEnable", null, false);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// On an inactive object the routine is dropped without running, where Unity logs an error
        /// instead.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.routine == routine);
        public void StopCoroutine(Coroutine c) => Engine.coroutines.Remove(c);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
        public void Invoke(string method, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = method, due = Time.time + time });
        public void InvokeRepeating(string method, float time, float rate) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = method, due = Time.time + time, rate = rate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string method) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == method);
        public bool IsInvoking(string method) => Engine.invokes.Any(i => i.owner == this && i.method == method);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentField;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        internal Vector3 localPositionField;
        internal Quaternion localRotationField = Quaternion.identity;
        internal Vector3 localScaleField = Vector3.one;
        internal Vector3? eulerHint;

        public Transform parent { get => parentField; set => SetParent(value); }
        public Transform root => parentField == null ? this : parentField.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        internal IEnumerable<Transform> Tree() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Tree()));
        internal string Path() => parentField == null ? name : parentField.Path() + "/" + name;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentField) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScaleField = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (p != null && !gameObject.IsAsset) gameObject.Activate();
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Vector3 localPosition { get => localPositionField; set => localPositionField = value; }
        public Quaternion localRotation { get => localRotationField; set { localRotationField = value; eulerHint = null; } }
        public Vector3 localScale { get => localScaleField; set => localScaleField = value; }
        public Vector3 localEulerAngles
        {
            get => eulerHint ?? localRotationField.eulerAngles;
            set { localRotationField = Quaternion.Euler(value); eulerHint = value; }
        }

        public Vector3 position
        {
            get => parentField == null ? localPositionField : parentField.TransformPoint(localPositionField);
            set => localPositionField = parentField == null ? value : parentField.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentField == null ? localRotationField : parentField.rotation * localRotationField;
            set => localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value;
        }
        public Vector3 eulerAngles
        {
            get => parentField == null ? localEulerAngles : rotation.eulerAngles;
            set { if (parentField == null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
        }
        public Vector3 lossyScale => parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField);

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPositionField + localRotationField * Vector3.Scale(localScaleField, p);
            return parentField == null ? local : parentField.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = (parentField == null ? p : parentField.InverseTransformPoint(p)) - localPositionField;
            Vector3 r = Quaternion.Inverse(localRotationField) * local;
            return new Vector3(Div(r.x, localScaleField.x), Div(r.y, localScaleField.y), Div(r.z, localScaleField.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void Translate(Vector3 v) => Translate(v, Space.Self);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Translate(Vector3 v, Space space) => position += space == Space.Self ? rotation * v : v;
        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space space)
        {
            Vector3? hint = eulerHint;
            localRotation = space == Space.Self ? localRotationField * Quaternion.Euler(eulers) : Quaternion.Inverse(rotation) * Quaternion.Euler(eulers) * rotation * localRotationField;
            if (hint.HasValue && space == Space.Self && (eulers.x == 0 && eulers.y == 0 || eulers.x == 0 && eulers.z == 0 && hint.Value.x == 0 && hint.Value.z == 0))
                eulerHint = Wrap(hint.Value + eulers);
        }
        static Vector3 Wrap(Vector3 v) => new Vector3((v.x % 360 + 360) % 360, (v.y % 360 + 360) % 360, (v.z % 360 + 360) % 360);
        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
        }
        public void LookAt(Transform target) => LookAt(target.position);
    }
}
