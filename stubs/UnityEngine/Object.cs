// Stand-in for Unity: the object model (Object, GameObject, Component, Behaviour, MonoBehaviour, coroutines).
// Only what the game's scripts call, behaving as ../shared/engine.md sets it out. No rendering, no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal virtual bool alive
        {
            get { return !destroyed; }
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || !a.alive;
            bool bNull = b is null || !b.alive;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = original.Copy(map, null);
            copy.name = original.name + "(Clone)";
            copy.transform.localPosition = position;
            copy.transform.localRotation = rotation;
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Value is MonoBehaviour)
                {
                    // Only public instance fields are copied, so a private [SerializeField] field
                    // keeps its initial value, unlike Unity, which copies it; and a public field
                    // of any type is copied, with a non-Object value other than an array or
                    // generic List shared by reference, where Unity copies only serializable
                    // fields.
                    foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), map));
                    }
                }
            }
            copy.SetActive(original.activeSelf);
            return copy;
        }

        // References to objects inside the cloned hierarchy point at the clones.
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object && map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // The cast to GameObject means that passing a component throws, unlike Unity, which
            // removes just that component.
            Host.destroys.Add(((GameObject)obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Awake goes out on the first activation only; neither OnEnable nor OnDisable is ever
        /// sent, unlike Unity, which sends them on each change.
        /// </summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (!was && activeInHierarchy)
            {
                Wake();
            }
        }

        void Wake()
        {
            foreach (Component component in components.ToArray())
            {
                (component as MonoBehaviour)?.Wake();
            }
            foreach (Transform child in transform.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    child.gameObject.Wake();
                }
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                behaviour.Serialize();
                if (activeInHierarchy)
                {
                    behaviour.Wake();
                }
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component component in components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return null;
        }

        // The object itself whatever its state, then depth first the children whose activeSelf is true.
        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            for (int i = 0; found is null && i < transform.childCount; i++)
            {
                GameObject child = transform.GetChild(i).gameObject;
                if (child.active)
                {
                    found = child.GetComponentInChildren<T>();
                }
            }
            return found;
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public static GameObject Find(string name)
        {
            return Host.objects.Find(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>
        /// A tag that is not defined just finds nothing, here and in FindGameObjectsWithTag, unlike
        /// Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return Host.objects.Find(go => go.tag == tag && go.activeInHierarchy);
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Host.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        internal GameObject Copy(Dictionary<object, object> map, Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, active = parent is not null && active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.Attach(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (Component component in components)
            {
                Component clone = component is MonoBehaviour ? (Component)Activator.CreateInstance(component.GetType()) : component.Copy();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(map, copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        internal override bool alive
        {
            get { return gameObject.alive; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }

        // Built-in components copy their state when instantiated.
        internal virtual Component Copy()
        {
            var copy = (Component)MemberwiseClone();
            copy.id = ++lastId;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>
        /// The routine starts even when the object is inactive, unlike Unity, which logs an error
        /// and does not start it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            if (coroutine.Next())
            {
                Host.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void Invoke(string methodName, float time)
        {
            Host.invokes.Add((this, methodName, Time.time + time));
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Host.Send(this, "Awake");
            }
        }

        // Unity's serializer never leaves a public array or List null.
        internal void Serialize()
        {
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Type type = field.FieldType;
                if (field.GetValue(this) == null && type.IsArray)
                {
                    field.SetValue(this, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (field.GetValue(this) == null && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    field.SetValue(this, Activator.CreateInstance(type));
                }
            }
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal int frame;
        internal float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Runs to the next yield; false once the routine has ended.
        internal bool Next()
        {
            frame = Host.frameCount;
            try
            {
                if (!routine.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }
            // Any yielded value other than WaitForSeconds waits one frame, so yielding a nested
            // coroutine or IEnumerator resumes without waiting for it to finish, unlike Unity.
            resumeAt = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
