// Stand-in for the Unity engine (not Unity itself): its objects, game objects, components and
// transforms, as far as the game's scripts and the host call them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        // Set when Destroy was called: the object gets no more calls. It leaves at the frame's end.
        internal bool destroying;
        // Set at the frame's end after Destroy: from then on the object compares equal to null.
        internal bool destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject can be destroyed here: a component throws InvalidCastException,
            // whereas Unity removes just that component.
            Engine.Destroy((GameObject)obj);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Engine.Clone((GameObject)original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awake(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool asset;
        private bool _active = true;

        public string tag = "Untagged";

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            this.asset = asset;
            this.transform = new Transform { gameObject = this };
            this.components.Add(this.transform);
            if (!asset)
                Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => _active;

        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool active => activeInHierarchy;

        public void SetActive(bool value)
        {
            _active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            // Awake runs at once even on an inactive object; Unity waits until the object is first
            // active.
            if (component is MonoBehaviour behaviour && !asset)
                Engine.Add(behaviour, true);
            return component;
        }

        public void SendMessage(string methodName)
        {
            // A message with no receiver passes here without a word; Unity logs an error by
            // default.
            foreach (var component in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(component, methodName);
        }

        /// <summary>An active object by its name, or by a path of '/'-separated names from a root.</summary>
        public static GameObject Find(string name)
        {
            var names = name.Split('/');
            if (names.Length == 1)
                return Engine.Live().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
            var found = Engine.Live().FirstOrDefault(g => g.transform.parent == null && g.name == names[0])?.transform;
            for (int i = 1; found != null && i < names.Length; i++)
                found = found.Find(names[i]);
            return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public AudioSource audio => GetComponent<AudioSource>();

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        public Vector3 position
        {
            // Parent scale and rotation are ignored, unlike Unity: the world position is just the
            // sum of local positions.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => _parent;
            set
            {
                var world = position;
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                position = world;
            }
        }

        public Transform Find(string name)
        {
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }
    }

    public class HideInInspectorAttribute : System.Attribute
    {
    }
}
