// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform and MonoBehaviour,
// with Unity's null for destroyed objects, the component lifecycle and Instantiate of a prefab tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    public class Object
    {
        [NonSerialized] internal bool destroyed;

        private string _name;

        /// <summary>A component's name is its GameObject's, as in Unity.</summary>
        public string name
        {
            get { return this is Component c && c.gameObject != null ? c.gameObject.name : _name; }
            set
            {
                if (this is Component c && c.gameObject != null) c.gameObject.name = value;
                else _name = value;
            }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return base.GetHashCode(); }

        private static bool IsNull(Object obj) { return ReferenceEquals(obj, null) || obj.destroyed; }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
            {
                // Destroys at once, like DestroyImmediate; Unity's Destroy waits until the end of
                // the current frame.
                obj.DestroyNow();
            }
        }

        internal virtual void DestroyNow() { destroyed = true; }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is ScriptableObject)
            {
                // A shallow copy that shares lists and arrays with the original and keeps its
                // name, whereas Unity's copy is serialized and named with "(Clone)".
                return (T) original.MemberwiseClone();
            }
            return (T) Cloner.Clone(original);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            // Unity calls a ScriptableObject's Awake here; this stub calls nothing.
            return (T) Activator.CreateInstance(typeof(T), true);
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> Components = new List<Component>();
        internal bool ActiveSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            All.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get { return ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (ActiveSelf == value)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            ActiveSelf = value;
            if (wasActive != activeInHierarchy)
            {
                Lifecycle.ActivationChanged(this, !wasActive);
            }
        }

        internal void Attach(Component component)
        {
            component.gameObject = this;
            Components.Add(component);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T) AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component) Activator.CreateInstance(type, true);
            Attach(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                Lifecycle.Wake(behaviour);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponents<T>()
        {
            return Components.OfType<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.Components.OfType<T>());
            foreach (var child in go.transform.Children.ToList())
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        /// <summary>Calls the named method on every component that has it, as Unity's SendMessage does.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A message that no component has is silently ignored; Unity's SendMessage logs an
            // error by default.
            foreach (var component in Components.ToList())
            {
                Lifecycle.Call(component, methodName, value);
            }
        }

        internal override void DestroyNow()
        {
            destroyed = true;
            if (activeInHierarchy)
            {
                Lifecycle.ActivationChanged(this, false);
            }
            transform.SetParent(null);
            DestroyTree(this);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.Children.ToList())
            {
                DestroyTree(child.gameObject);
            }
            foreach (var component in go.Components.ToList())
            {
                if (component is MonoBehaviour behaviour && behaviour.Awoken)
                {
                    Lifecycle.Call(behaviour, "OnDestroy");
                }
                component.destroyed = true;
            }
            go.destroyed = true;
            All.Remove(go);
        }
    }

    public class Component : Object
    {
        [NonSerialized] private GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
            internal set { _gameObject = value; }
        }

        public Transform transform { get { return _gameObject.transform; } }

        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }

        internal override void DestroyNow()
        {
            if (this is Transform)
            {
                // Unity logs an error when asked to destroy a Transform; this stub just ignores
                // it.
                return;
            }
            destroyed = true;
            if (this is MonoBehaviour behaviour && behaviour.Awoken)
            {
                if (behaviour.enabled && _gameObject.activeInHierarchy)
                {
                    Lifecycle.Call(behaviour, "OnDisable");
                }
                Lifecycle.Call(behaviour, "OnDestroy");
            }
            _gameObject.Components.Remove(this);
        }
    }

    /// <summary>Position, scale and rotation in the parent's space; rotation is kept but not applied to children.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> Children = new List<Transform>();
        private Transform _parent;
        private Vector3 _localScale = Vector3.one;

        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public int childCount { get { return Children.Count; } }
        public Transform GetChild(int index) { return Children[index]; }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                if (_parent == null)
                {
                    localPosition = value;
                    return;
                }
                var scale = _parent.lossyScale;
                var delta = value - _parent.position;
                localPosition = new Vector3(delta.x / scale.x, delta.y / scale.y, scale.z == 0 ? 0 : delta.z / scale.z);
            }
        }

        internal void SetParentQuietly(Transform newParent)
        {
            _parent = newParent;
            newParent.Children.Add(this);
        }

        /// <summary>Keeps the local position, scale and rotation (callers reset them right after).</summary>
        public void SetParent(Transform newParent)
        {
            // Unity's one-argument SetParent and its parent setter keep the world position and
            // change the local one instead.
            if (_parent == newParent)
            {
                return;
            }
            bool wasActive = gameObject.activeInHierarchy;
            if (_parent != null)
            {
                _parent.Children.Remove(this);
            }
            _parent = newParent;
            if (newParent != null)
            {
                newParent.Children.Add(this);
            }
            if (wasActive != gameObject.activeInHierarchy && !gameObject.destroyed)
            {
                Lifecycle.ActivationChanged(gameObject, !wasActive);
            }
        }
    }

    public class MonoBehaviour : Component
    {
        [SerializeField] private bool _enabled = true;
        [NonSerialized] internal bool Awoken;
        [NonSerialized] internal bool Started;
        [NonSerialized] internal readonly List<Stack<IEnumerator>> Coroutines = new List<Stack<IEnumerator>>();

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (Awoken && gameObject.activeInHierarchy)
                {
                    Lifecycle.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        /// <summary>Runs the routine to its first yield now and on each frame after; a yielded IEnumerator runs nested.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // Unity refuses to start a coroutine on an inactive GameObject and logs an error; this
            // stub runs it anyway.
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            Coroutines.Add(stack);
            Lifecycle.Step(this, stack);
        }
    }
}
