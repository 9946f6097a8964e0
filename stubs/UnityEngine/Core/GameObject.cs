// Stand-in for UnityEngine.GameObject (engine): component list, activation (Awake/OnEnable/OnDisable),
// scene membership of roots, component queries including interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _isAsset;            // prefab template or placeholder asset: never active in a scene
        internal SceneData _scene;         // set on roots only
        internal int _placeholderDepth;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
            : this(name, components.Contains(typeof(RectTransform)), false)
        {
            AttachToScene(SceneManager.SceneForNewObjects());
            foreach (var t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        // Creates an unattached object (no scene, so no messages until it is attached or parented).
        internal GameObject(string name, bool rect, bool unused)
        {
            this.name = name;
            var t = rect ? new RectTransform() : new Transform();
            t._gameObject = this;
            _components.Add(t);
        }

        public Transform transform => (Transform)_components[0];
        public GameObject gameObject => this;
        /// <summary>
        /// Accepts any string; Unity throws when a tag that is not defined in the project is set.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed) return false;
                Transform p = transform._parent;
                return p != null ? p.gameObject.activeInHierarchy : !_isAsset && _scene != null;
            }
        }

        public Scene scene => new Scene(transform.root.gameObject._scene);

        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (activeInHierarchy != was) SendActivation(!was);
        }

        // Called on the top of a subtree whose activeInHierarchy just became `active`.
        internal void SendActivation(bool active)
        {
            if (active && (!activeInHierarchy || SceneManager.Building)) return;
            foreach (var c in _components.ToArray())
            {
                if (!(c is Behaviour b) || b._destroyed) continue;
                if (active) b.Activate(); else b.Deactivate();
            }
            foreach (var child in transform._children.ToArray())
                if (child.gameObject._activeSelf) child.gameObject.SendActivation(active);
        }

        internal void AttachToScene(SceneData s)
        {
            if (_scene == s) return;
            _scene?.Roots.Remove(this);
            _scene = s;
            s?.Roots.Add(this);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform)) transform.ConvertToRect();
                return transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!req.m_Type0.IsAbstract && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            _components.Add(c);
            Placeholders.Fill(c, _placeholderDepth);
            if (c is Behaviour b && activeInHierarchy && !b._destroyed && !SceneManager.Building) b.Activate();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            foreach (var c in _components)
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() => _components.Where(c => !c._destroyed && c is T).Cast<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, list, true);
            return list.FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(typeof(T), includeInactive, list, false);
            return list.Cast<T>().ToArray();
        }

        private bool Collect(Type type, bool includeInactive, List<Component> into, bool firstOnly)
        {
            foreach (var c in _components)
            {
                if (c._destroyed || !type.IsInstanceOfType(c)) continue;
                into.Add(c);
                if (firstOnly) return true;
            }
            foreach (var child in transform._children)
                if ((includeInactive || child.gameObject._activeSelf) && child.gameObject.Collect(type, includeInactive, into, firstOnly) && firstOnly)
                    return true;
            return false;
        }

        /// <summary>
        /// Walks up through inactive objects too; Unity's GetComponentInParent without
        /// includeInactive returns components on active GameObjects only.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t._parent)
            {
                Component c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        // ---- destruction ----
        internal void DestroyNow()
        {
            if (_destroyed) return;
            if (activeInHierarchy) SendActivation(false);
            DestroyTree();
            Transform t = transform;
            if (t._parent != null) t._parent._children.Remove(t);
            t._parent = null;
            AttachToScene(null);
        }

        private void DestroyTree()
        {
            foreach (var child in transform._children.ToArray()) child.gameObject.DestroyTree();
            foreach (var c in _components.ToArray())
            {
                if (c is MonoBehaviour mb && mb._awoken) mb.SendMessageNow("OnDestroy", null);
                c._destroyed = true;
            }
            _destroyed = true;
        }
    }
}
