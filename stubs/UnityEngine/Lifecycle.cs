// Stand-in for the Unity engine's player loop: Awake/OnEnable/Start/Update/OnDisable/OnDestroy,
// coroutines, application messages and Instantiate's copy of a prefab tree.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private static readonly Dictionary<(Type, string), MethodInfo> Methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls the most derived method of that name with no parameter or one, public or not.</summary>
        internal static void Call(Component component, string name, object arg = null)
        {
            var type = component.GetType();
            if (!Methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                }
                Methods[(type, name)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the method's own exception out of the frame; Unity instead logs an
                // exception thrown by a message like Update and goes on with the frame.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.Awoken)
            {
                behaviour.Awoken = true;
                Call(behaviour, "Awake");
            }
            if (behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
            {
                Call(behaviour, "OnEnable");
            }
        }

        /// <summary>Runs Awake/OnEnable (or OnDisable) through the part of the tree whose own flags are on.</summary>
        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var behaviour in go.Components.OfType<MonoBehaviour>().ToList())
            {
                if (behaviour.destroyed || go.activeInHierarchy != active)
                {
                    continue;
                }
                if (active)
                {
                    Wake(behaviour);
                }
                else if (behaviour.Awoken && behaviour.enabled)
                {
                    Call(behaviour, "OnDisable");
                }
            }
            foreach (var child in go.transform.Children.ToList())
            {
                if (child.gameObject.ActiveSelf)
                {
                    ActivationChanged(child.gameObject, active);
                }
            }
        }

        internal static IEnumerable<MonoBehaviour> Running()
        {
            // Requiring enabled means a disabled behaviour's coroutines pause here; in Unity,
            // disabling a MonoBehaviour does not stop its coroutines, and only deactivating its
            // GameObject does.
            return GameObject.All.ToList().SelectMany(go => go.Components.OfType<MonoBehaviour>().ToList())
                .Where(b => !b.destroyed && b.enabled && b.Awoken && b.gameObject.activeInHierarchy);
        }

        internal static void Step(MonoBehaviour owner, Stack<IEnumerator> stack)
        {
            while (stack.Count > 0)
            {
                var routine = stack.Peek();
                if (!routine.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                if (routine.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                // Any yielded value that is not an IEnumerator, null included, resumes on the next
                // frame; Unity's waits such as WaitForSeconds get no timing here.
                return;
            }
            owner.Coroutines.Remove(stack);
        }
    }

    /// <summary>The frame loop that Unity runs; the host and the tests drive it.</summary>
    public static class PlayerLoop
    {
        /// <summary>One frame: Start where due, then Update, then coroutines, then the input of the frame ends.</summary>
        public static void Update(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (var behaviour in Lifecycle.Running().Where(b => !b.Started).ToList())
            {
                if (!behaviour.destroyed && !behaviour.Started)
                {
                    behaviour.Started = true;
                    Lifecycle.Call(behaviour, "Start");
                }
            }
            foreach (var behaviour in Lifecycle.Running().Where(b => b.Started).ToList())
            {
                if (!behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    Lifecycle.Call(behaviour, "Update");
                }
            }
            foreach (var behaviour in Lifecycle.Running().ToList())
            {
                foreach (var stack in behaviour.Coroutines.ToList())
                {
                    Lifecycle.Step(behaviour, stack);
                }
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames of the given step until the given time has passed.</summary>
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            for (float passed = 0; passed < seconds - 1e-4f; passed += deltaTime)
            {
                Update(deltaTime);
            }
        }

        /// <summary>Sends OnApplicationPause or OnApplicationQuit to every running behaviour.</summary>
        public static void SendApplicationMessage(string message, object value = null)
        {
            foreach (var behaviour in Lifecycle.Running().ToList())
            {
                Lifecycle.Call(behaviour, message, value);
            }
        }

        /// <summary>Destroys every object and resets time and input, as loading an empty scene would.</summary>
        public static void Clear()
        {
            foreach (var go in GameObject.All.Where(g => g.transform.parent == null).ToList())
            {
                Object.Destroy(go);
            }
            // Unity does not reset Time.time on a scene load; this stub does.
            Time.time = 0;
            Input.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            var component = original as Component;
            var root = component != null ? component.gameObject : (GameObject) original;
            var map = new Dictionary<object, object>();
            var copy = CloneTree(root, map);
            copy.name = root.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (copy.ActiveSelf)
            {
                Lifecycle.ActivationChanged(copy, true);
            }
            return component != null ? (Object) map[component] : copy;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name) { ActiveSelf = source.ActiveSelf };
            map[source] = copy;
            map[source.transform] = copy.transform;
            // Only local values are copied, so a clone of a child object has its local position as
            // its world position, whereas Unity keeps the original's world position.
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (var component in source.Components.Where(c => !(c is Transform)))
            {
                var clone = (Component) Activator.CreateInstance(component.GetType(), true);
                copy.Attach(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.Children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParentQuietly(copy.transform);
            }
            return copy;
        }

        /// <summary>Copies what Unity serializes (public or [SerializeField] fields), remapping references into the tree.</summary>
        private static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (var type = source.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (field.IsPublic || field.IsDefined(typeof(SerializeField))) && !field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly;
                    var fieldType = field.FieldType;
                    if (!serialized || typeof(Delegate).IsAssignableFrom(fieldType) ||
                        (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() != typeof(List<>)))
                    {
                        continue;
                    }
                    field.SetValue(target, Map(field.GetValue(source), map));
                }
            }
        }

        private static object Map(object value, Dictionary<object, object> map)
        {
            if (value is Object && map.TryGetValue(value, out var mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Map(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList) Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copy.Add(Map(item, map));
                }
                return copy;
            }
            // A plain serializable class instance is shared between original and clone here,
            // whereas Unity gives the clone its own copy.
            return value;
        }
    }
}
