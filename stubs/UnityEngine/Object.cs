// Stand-in for Unity's UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour:
// the scene's objects with Unity's activation, lifecycle, Invoke and coroutine semantics, no editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool Destroyed;

        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a), bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.Destroyed;
        }

        /// <summary>
        /// Clones the object's GameObject and its children: serialized fields are copied, references
        /// into the cloned hierarchy point at the clone's own, lists and arrays are copied.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject or a Component can be cloned here. Any other Object fails the cast
            // to Component and throws, whereas Unity's Instantiate also clones other objects, such
            // as a ScriptableObject.
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(source, map);
            clone.transform.localPosition = source.transform.position;
            clone.transform.eulerAngles = source.transform.eulerAngles;
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    Serialization.CopyFields(pair.Key, pair.Value, map);
                }
            }
            if (clone.activeSelf)
            {
                GameObject.Activate(clone);
            }
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.activeSelf);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.localEulerAngles = source.transform.localEulerAngles;
            clone.transform.localScale = source.transform.localScale;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var component in source.Components.Where(c => !(c is Transform)))
            {
                map[component] = clone.Attach(component.GetType());
            }
            foreach (var child in source.transform.Children)
            {
                CloneTree(child.gameObject, map).transform.AttachParent(clone.transform);
            }
            return clone;
        }

        /// <summary>
        /// The first component of type T on an active GameObject.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Objects.Where(g => !g.Destroyed && g.activeInHierarchy)
                .SelectMany(g => g.Components).OfType<T>().ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject Owner;

        public GameObject gameObject => Owner;

        public Transform transform => Owner.transform;

        public string tag
        {
            get => Owner.tag;
            set => Owner.tag = value;
        }

        public override string name
        {
            get => Owner.name;
            set => Owner.name = value;
        }

        public T GetComponent<T>()
        {
            return Owner.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            // This is a plain string comparison, so a tag that is not defined just gives false
            // here, while Unity reports an error for it.
            return Owner.tag == tag;
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                if (this is Collider2D collider)
                {
                    collider.Interrupted = true;
                }
                if (this is MonoBehaviour behaviour)
                {
                    behaviour.Refresh();
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool Awoken, Live, Started;

        /// <summary>
        /// Writes to standard output, where Unity's print goes through Debug.Log to the Unity log.
        /// </summary>
        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// Calls OnEnable or OnDisable when being enabled and active in the hierarchy has changed.
        /// </summary>
        internal void Refresh()
        {
            bool live = Awoken && enabled && gameObject.activeInHierarchy;
            if (live == Live)
            {
                return;
            }
            Live = live;
            if (live)
            {
                Engine.PendingStarts.Add(this);
            }
            else if (!gameObject.activeInHierarchy)
            {
                StopAllCoroutines();
            }
            Send(live ? "OnEnable" : "OnDisable");
        }

        internal object Send(string method, params object[] args)
        {
            var info = Engine.FindMethod(GetType(), method, args.Length);
            if (info == null)
            {
                return null;
            }
            try
            {
                return info.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
                return null;
            }
        }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, -1);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Invokes.Add(new Engine.Pending { Owner = this, Method = methodName, Due = Time.Now + time, Repeat = repeatRate });
        }

        public void CancelInvoke()
        {
            Engine.Invokes.RemoveAll(i => i.Owner == this);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.Invokes.RemoveAll(i => i.Owner == this && i.Method == methodName);
        }

        /// <summary>
        /// Runs the routine to its first yield now; it ends when this object is deactivated.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { Owner = this, Routine = routine };
            coroutine.Step();
            return coroutine;
        }

        public void StopAllCoroutines()
        {
            Engine.Coroutines.RemoveAll(c => c.Owner == this);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal object Wait;
        internal double Since;
        internal int Frame;

        internal void Step()
        {
            Engine.Coroutines.Remove(this);
            bool more;
            try
            {
                more = Routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return;
            }
            if (more)
            {
                Wait = Routine.Current;
                Since = Time.Now;
                Frame = Engine.FrameCount;
                Engine.Coroutines.Add(this);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        bool _activeSelf;

        public Transform transform { get; }

        public GameObject gameObject => this;

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool active)
        {
            this.name = name;
            _activeSelf = active;
            // Unlike Unity, where a new GameObject gets a plain Transform and
            // GetComponent<RectTransform>() gives null until a UI component is added.
            transform = new RectTransform { Owner = this };
            Components.Add(transform);
            Engine.Objects.Add(this);
        }

        public bool activeSelf => _activeSelf;

        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (activeInHierarchy != was)
            {
                Propagate(this);
            }
        }

        /// <summary>
        /// Wakes what is newly active in the hierarchy, and calls OnEnable or OnDisable where it changed.
        /// </summary>
        internal static void Propagate(GameObject target)
        {
            if (target.activeInHierarchy)
            {
                Activate(target);
                return;
            }
            foreach (var component in target.Components.ToArray())
            {
                if (component is Collider2D collider)
                {
                    collider.Interrupted = true;
                }
                (component as MonoBehaviour)?.Refresh();
            }
            foreach (var child in target.transform.Children.ToArray())
            {
                Propagate(child.gameObject);
            }
        }

        internal static void Activate(GameObject target)
        {
            foreach (var behaviour in target.Components.OfType<MonoBehaviour>().ToArray())
            {
                if (!target.activeInHierarchy)
                {
                    return;
                }
                if (!behaviour.Awoken)
                {
                    behaviour.Awoken = true;
                    behaviour.Send("Awake");
                }
                behaviour.Refresh();
            }
            foreach (var child in target.transform.Children.ToArray())
            {
                if (child.gameObject.activeSelf && target.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds the component and what it requires; on an active object it wakes at once.
        /// </summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.Type) == null)
                {
                    AddComponent(require.Type);
                }
            }
            var component = Attach(type);
            Serialization.FillEmpty(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Awoken = true;
                behaviour.Send("Awake");
                behaviour.Refresh();
            }
            return component;
        }

        internal Component Attach(Type type)
        {
            var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            var component = (Component)(constructor != null ? constructor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type));
            component.Owner = this;
            Components.Add(component);
            Engine.Register(component);
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (var component in Components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            return Components.FirstOrDefault(type.IsInstanceOfType);
        }
    }

    /// <summary>
    /// What Unity's serializer does to a component's fields: fills the empty ones, and copies them for Instantiate.
    /// </summary>
    static class Serialization
    {
        /// <summary>
        /// A script's public and [SerializeField] fields; all of an engine component's own.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (; type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField)) || type.Assembly == typeof(Object).Assembly)
                        && !field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute))
                        && !typeof(Delegate).IsAssignableFrom(field.FieldType))
                    {
                        yield return field;
                    }
                }
            }
        }

        static bool IsPlainSerializable(Type type)
        {
            return type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type) && type != typeof(string);
        }

        internal static void FillEmpty(object target)
        {
            foreach (var field in Fields(target.GetType()))
            {
                var type = field.FieldType;
                if (field.GetValue(target) != null)
                {
                    continue;
                }
                if (type == typeof(string))
                {
                    field.SetValue(target, "");
                }
                else if (type.IsArray)
                {
                    field.SetValue(target, Array.CreateInstance(type.GetElementType(), 0));
                }
                else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) || IsPlainSerializable(type))
                {
                    var value = Activator.CreateInstance(type);
                    field.SetValue(target, value);
                    if (IsPlainSerializable(type))
                    {
                        FillEmpty(value);
                    }
                }
            }
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (var field in Fields(source.GetType()))
            {
                field.SetValue(target, Copy(field.GetValue(source), map));
            }
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out var own) ? own : o;
                case Array array:
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < copy.Length; i++)
                    {
                        copy.SetValue(Copy(array.GetValue(i), map), i);
                    }
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list)
                    {
                        newList.Add(Copy(item, map));
                    }
                    return newList;
                case object plain when IsPlainSerializable(plain.GetType()):
                    var newPlain = Activator.CreateInstance(plain.GetType());
                    CopyFields(plain, newPlain, map);
                    return newPlain;
                default:
                    // Values of any other type, such as a Dictionary or a class without
                    // [Serializable], are shared with the original by reference. Unity's
                    // Instantiate copies only serialized data and leaves such fields as the new
                    // component's constructor and field initializers set them.
                    return value;
            }
        }
    }
}
