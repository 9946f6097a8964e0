// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (engine): messages are found by reflection
// on any access level (most derived declaration wins) and exceptions in them are logged, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;

        public override string name
        {
            get => _gameObject != null ? _gameObject.name : base.name;
            set { if (_gameObject != null) _gameObject.name = value; else base.name = value; }
        }

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        /// <summary>
        /// Compares the strings only; Unity also logs an error when t is not a tag defined in the
        /// project, which this stub never does.
        /// </summary>
        public bool CompareTag(string t) => gameObject.tag == t;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal void DestroyComponentNow()
        {
            if (_destroyed) return;
            if (this is Behaviour b) b.Deactivate();
            if (this is MonoBehaviour mb && mb._awoken) mb.SendMessageNow("OnDestroy", null);
            _destroyed = true;
            _gameObject._components.Remove(this);
        }
    }

    public partial class Behaviour : Component
    {
        private bool _enabled = true;
        internal bool _awoken;
        internal bool _enabledSent;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!_awoken || _destroyed || !gameObject.activeInHierarchy) return;
                if (value) Activate(); else if (_enabledSent) { _enabledSent = false; Message("OnDisable"); }
            }
        }

        public bool isActiveAndEnabled => _enabled && !_destroyed && gameObject.activeInHierarchy;

        internal void Activate()
        {
            if (!_awoken) { _awoken = true; Message("Awake"); }
            if (_enabled && !_enabledSent && !_destroyed && gameObject.activeInHierarchy)
            {
                _enabledSent = true;
                Message("OnEnable");
            }
        }

        internal void Deactivate()
        {
            if (_enabledSent) { _enabledSent = false; Message("OnDisable"); }
            if (this is MonoBehaviour mb) mb.StopAllCoroutines();
        }

        internal virtual void Message(string message) { }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool _started;

        /// <summary>
        /// Registers every instance for the player loop, even one made with new, where Unity logs a
        /// warning that MonoBehaviours must be added with AddComponent.
        /// </summary>
        public MonoBehaviour()
        {
            EngineHost.Behaviours.Add(this);
        }

        internal override void Message(string message) => SendMessageNow(message, null);

        internal bool SendMessageNow(string message, object arg) => MonoBehaviourMessages.Invoke(this, message, arg);

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            EngineHost.Coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.Owner == this) routine.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in EngineHost.Coroutines)
                if (c.Owner == this && c.Root == routine) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var c in EngineHost.Coroutines)
                if (c.Owner == this) c.Stop();
        }
    }

    // Message dispatch by name; the physics stand-in sends collision/trigger messages through Send.
    public static class MonoBehaviourMessages
    {
        private static readonly Dictionary<(Type, string), MethodInfo> Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string message)
        {
            lock (Cache)
            {
                if (Cache.TryGetValue((type, message), out var found)) return found;
                MethodInfo m = null;
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == message && mi.GetParameters().Length <= 1 && !mi.IsAbstract) { m = mi; break; }
                return Cache[(type, message)] = m;
            }
        }

        public static void Send(GameObject target, string message, object arg)
        {
            foreach (var c in target._components.ToArray())
                if (c is MonoBehaviour mb && !mb._destroyed) Invoke(mb, message, arg);
        }

        internal static bool Invoke(MonoBehaviour mb, string message, object arg)
        {
            MethodInfo m = Find(mb.GetType(), message);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && !mb._destroyed) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return true;
        }
    }
}
