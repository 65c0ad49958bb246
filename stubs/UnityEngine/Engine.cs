// Stand-in for the Unity engine (not Unity itself): the player loop that the host drives. It calls
// the scripts' message methods (Awake, Start, Update, invokes), keeps time, removes destroyed
// objects and holds the Resources that the host loads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> resources = new List<Object>();
        private static List<MonoBehaviour> _behaviours = new List<MonoBehaviour>();
        private static List<(MonoBehaviour target, string method, float due)> _invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static float _time;

        public static bool Quit { get; internal set; }

        /// <summary>Loading a scene: what the last one held is gone, and time starts again.</summary>
        public static void Reset()
        {
            objects = new List<GameObject>();
            resources = new List<Object>();
            _behaviours = new List<MonoBehaviour>();
            _invokes = new List<(MonoBehaviour, string, float)>();
            _time = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            Quit = false;
        }

        /// <summary>A prefab: an asset in the Resources, outside the scene.</summary>
        public static GameObject Prefab(string name)
        {
            return Resource(new GameObject(name, true));
        }

        public static T Resource<T>(T asset) where T : Object
        {
            resources.Add(asset);
            return asset;
        }

        public static void KeyUp(KeyCode key)
        {
            Input.keysUp.Add(key);
        }

        public static void Touch(Vector2 position)
        {
            Input.touches.Add(new Touch { phase = TouchPhase.Began, position = position });
        }

        /// <summary>One frame of 1/60 s: Start where due, Update, due invokes, then the frame's end.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            // Every frame lasts a fixed 1/60 s times timeScale; Unity instead measures how long
            // the last frame really took.
            Time.deltaTime = Time.timeScale / 60f;
            _time += Time.deltaTime;
            for (int i = 0; i < _behaviours.Count; i++)
            {
                var behaviour = _behaviours[i];
                if (!behaviour.started && Alive(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (var behaviour in _behaviours.ToList())
            {
                if (behaviour.started && Alive(behaviour))
                    Call(behaviour, "Update");
            }
            foreach (var invoke in _invokes.Where(n => n.due <= _time).ToList())
            {
                _invokes.Remove(invoke);
                if (!invoke.target.gameObject.destroying)
                    Call(invoke.target, invoke.method);
            }
            foreach (var gameObject in objects.Where(g => g.destroying).ToList())
            {
                objects.Remove(gameObject);
                gameObject.transform.parent?.children.Remove(gameObject.transform);
                gameObject.destroyed = true;
                foreach (var component in gameObject.components)
                    component.destroyed = true;
            }
            _behaviours.RemoveAll(b => b.destroyed);
            _invokes.RemoveAll(n => n.target.destroyed);
            Input.keysUp.Clear();
            Input.touches.Clear();
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(g => !g.destroying);
        }

        private static bool Alive(MonoBehaviour behaviour)
        {
            return !behaviour.gameObject.destroying && behaviour.gameObject.activeInHierarchy;
        }

        internal static void Add(MonoBehaviour behaviour, bool awake)
        {
            _behaviours.Add(behaviour);
            if (awake)
                Call(behaviour, "Awake");
        }

        internal static void Awake(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>())
                Call(behaviour, "Awake");
            foreach (var child in gameObject.transform.children)
                Awake(child.gameObject);
        }

        /// <summary>A copy in the scene, with the tag, children and components (their fields copied).</summary>
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private and unserialized ones too, and
                // shares referenced objects, whereas Unity's Instantiate copies only serialized
                // fields and leaves the rest at their defaults.
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                    Add(behaviour, false);
                }
            }
            foreach (var child in original.transform.children)
                Clone(child.gameObject, copy.transform);
            return copy;
        }

        internal static void Destroy(GameObject gameObject)
        {
            gameObject.destroying = true;
            foreach (var child in gameObject.transform.children)
                Destroy(child.gameObject);
        }

        internal static void Invoke(MonoBehaviour target, string method, float time)
        {
            _invokes.Add((target, method, _time + time));
        }

        /// <summary>Calls a message method, private or not, where the script has one.</summary>
        internal static void Call(MonoBehaviour target, string name)
        {
            var key = (target.GetType(), name);
            if (!_methods.TryGetValue(key, out var method))
                _methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try
            {
                // A script without the method is skipped without a word.
                method?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                // The script's exception is rethrown to the caller, where Unity logs it and goes
                // on with the next call.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
