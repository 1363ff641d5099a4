// Stand-in for UnityEngine.GameObject: components, activation, lookup by name, hierarchy copies.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_DontDestroyOnLoad;
        internal string m_SceneName = SceneManagement.SceneManager.s_ActiveScene;
        bool m_ActiveSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            EngineLoop.Register(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components)
                AddComponent(type);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject => this;
        public int layer { get; set; }
        /// <summary>
        /// Any string is taken as a tag here; Unity rejects a tag that is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool CompareTag(string tag) => this.tag == tag;

        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            if (wasActive != activeInHierarchy)
                EngineLoop.OnHierarchyActiveChanged(this, !wasActive);
        }

        void Attach(Component component)
        {
            component.m_GameObject = this;
            if (component is Transform t)
            {
                Transform old = transform;
                transform = t;
                if (old != null)
                {
                    t.CopyFrom(old);
                    m_Components[m_Components.IndexOf(old)] = t;
                    old.m_Destroyed = true;
                    return;
                }
            }
            m_Components.Add(component);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes<RequireComponent>(true))
                foreach (Type needed in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                    if (needed != null && GetComponent(needed) == null)
                        AddComponent(needed);
            if (typeof(Transform).IsAssignableFrom(componentType) && componentType.IsInstanceOfType(transform))
                return transform;
            var component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (component is MonoBehaviour behaviour)
                EngineLoop.OnBehaviourAdded(behaviour);
            return component;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        // By the type's name, as the engine looks up a script by its class name.
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (c.GetType().Name == type)
                    return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
                if (c is T t)
                    results.Add(t);
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            if (!includeInactive && !activeInHierarchy)
                return;
            foreach (Component c in m_Components)
                if (c is T t)
                    results.Add(t);
            foreach (Transform child in transform.m_Children)
                child.gameObject.GetComponentsInChildren(includeInactive, results);
        }

        /// <summary>
        /// Inactive objects are searched too; Unity's overload without includeInactive skips them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        // The active objects with the tag, in creation order.
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            EngineLoop.Objects.FindAll(go => go.activeInHierarchy && go.tag == tag).ToArray();

        // A new object with a mesh filter, a renderer and the shape's collider (a mesh is not built).
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>().sharedMesh = new Mesh();
            // As in the engine, a primitive is drawn with the default lit material.
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard")) { name = "Default-Material" };
            // Plane and Quad get no collider here; Unity gives them a mesh collider.
            if (type == PrimitiveType.Sphere)
                go.AddComponent<SphereCollider>();
            else if (type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder)
                go.AddComponent<CapsuleCollider>();
            else if (type == PrimitiveType.Cube)
                go.AddComponent<BoxCollider>();
            return go;
        }

        // An active object by name, or by a path of names ("Root/Child") from a root object.
        public static GameObject Find(string name)
        {
            // A leading slash is dropped, so "/Name" may match a child object and "A/B" needs A at
            // the root, while in Unity only a leading slash ties the path to a root object.
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in EngineLoop.Objects)
            {
                if (go.transform.parent != null && parts.Length > 1 || go.name != parts[0] || !go.activeInHierarchy)
                    continue;
                Transform found = parts.Length > 1 ? go.transform.Find(string.Join("/", parts, 1, parts.Length - 1)) : go.transform;
                if (found != null && found.gameObject.activeInHierarchy)
                    return found.gameObject;
            }
            return null;
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed)
                return;
            if (activeInHierarchy)
                EngineLoop.OnHierarchyActiveChanged(this, false);
            foreach (Transform child in transform.m_Children.ToArray())
                child.gameObject.DestroyNow();
            foreach (Component c in m_Components.ToArray())
                c.DestroyComponent();
            transform.SetParent(null, false);
            m_Destroyed = true;
            EngineLoop.Unregister(this);
        }

        // The copy keeps the hierarchy and the components' fields; references into the copied
        // hierarchy point at the copies. The copy is created inactive, then activated as a whole.
        internal override Object CloneObject()
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(map);
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform))
                    Remap(c, map);
            copy.transform.SetPositionAndRotation(transform.position, transform.rotation);
            if (m_ActiveSelf)
            {
                copy.m_ActiveSelf = true;
                if (copy.activeInHierarchy)
                    EngineLoop.OnHierarchyActiveChanged(copy, true);
            }
            return copy;
        }

        GameObject CopyTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { layer = layer, tag = tag, hideFlags = hideFlags, m_ActiveSelf = false };
            map[this] = copy;
            foreach (Component c in m_Components)
            {
                Component cc;
                if (c is Transform t)
                {
                    if (t.GetType() != typeof(Transform))
                        copy.Attach((Component)Activator.CreateInstance(t.GetType(), true));
                    copy.transform.CopyFrom(t);
                    cc = copy.transform;
                }
                else
                {
                    cc = (Component)c.CloneObject();
                    cc.m_GameObject = copy;
                    copy.m_Components.Add(cc);
                    if (cc is MonoBehaviour mb)
                    {
                        mb.ResetLifecycle();
                        EngineLoop.OnBehaviourAdded(mb);
                    }
                }
                map[c] = cc;
            }
            foreach (Transform child in transform.m_Children)
            {
                GameObject childCopy = child.gameObject.CopyTree(map);
                childCopy.m_ActiveSelf = child.gameObject.m_ActiveSelf;
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Only fields typed as an engine object are redirected; references held in arrays,
            // lists or nested classes still point at the source, whereas Unity remaps serialized
            // references there too.
            for (Type type = c.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped))
                        f.SetValue(c, mapped);
        }
    }
}
