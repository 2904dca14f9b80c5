// Stand-in for the Unity engine, not Unity itself: the objects, components and behaviours with only
// the members that the game's scripts and the console host call, doing what Unity does that the
// scripts rely on. Engine.cs holds the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static void Destroy(GameObject obj)
        {
            if (obj)
            {
                Engine.doomed.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;

        public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();

        /// <summary>
        /// Copies the whole object; a field that points inside the original points at the copy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copies = new Dictionary<Object, Object>();
            GameObject clone = Copy(original, null, copies);
            clone.name += "(Clone)";
            // The rotation argument is ignored in this stub, unlike Unity, which applies it to the
            // clone.
            clone.transform.position = position;
            // Copies every instance field, private ones too, declared below MonoBehaviour or
            // Component; Unity's Instantiate copies only serialized fields and leaves the rest at
            // their defaults.
            foreach (var pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                for (Type type = pair.Key.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object inside && copies.ContainsKey(inside) ? copies[inside] : value);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in copies.Values.OfType<MonoBehaviour>().Where(b => b.gameObject.activeInHierarchy))
            {
                behaviour.Wake();
            }
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (Component component in original.components.Skip(1))
            {
                copies[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform, copies);
            }
            return copy;
        }

        /// <summary>
        /// As in Unity, a destroyed object compares equal to null and converts to false.
        /// </summary>
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => !IsNull(obj);

        static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Add(new Transform());
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);

        public void SetActive(bool value)
        {
            if (value != activeSelf)
            {
                // No Awake is sent here when an object first becomes active; Engine.Frame sends it
                // on the next frame, while Unity sends it within SetActive.
                activeSelf = value;
                Engine.Show(name + (value ? " shown" : " hidden"));
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            Component component = Add(new T());
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                behaviour.Wake();
            }
            return (T)component;
        }

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            return components.OfType<T>().Concat(transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).Where(c => c != null)).FirstOrDefault();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public override string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 forward;

        public Vector3 position
        {
            // Adds only the parent's position, ignoring its rotation and scale, which Unity
            // applies.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform Find(string name) => children.Find(c => c.name == name);

        /// <summary>
        /// Sets only forward, since this Transform has no rotation; Unity turns the transform
        /// itself.
        /// </summary>
        public void LookAt(Transform target) => forward = (target.position - position).normalized;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// A coroutine, or an invoke when it carries the invoked method's name.
    /// </summary>
    class Routine
    {
        public IEnumerator body;
        public string invoke;
        public float wait;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal readonly List<Routine> routines = new List<Routine>();

        public void StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public void StopAllCoroutines() => routines.RemoveAll(r => r.invoke == null);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Begin(Repeat(methodName, time, repeatRate), methodName);

        public void CancelInvoke(string methodName) => routines.RemoveAll(r => r.invoke == methodName);

        void Begin(IEnumerator body, string invoke)
        {
            var routine = new Routine { body = body, invoke = invoke };
            routines.Add(routine);
            Advance(routine);
        }

        internal void Advance(Routine routine)
        {
            if (routine.body.MoveNext())
            {
                // Anything yielded other than WaitForSeconds waits one frame, a nested IEnumerator
                // too, which Unity would run as a nested coroutine.
                routine.wait = (routine.body.Current as WaitForSeconds)?.seconds ?? 0;
            }
            else
            {
                routines.Remove(routine);
            }
        }

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            for (float wait = time; ; wait = repeatRate)
            {
                yield return new WaitForSeconds(wait);
                Engine.Send(this, methodName);
            }
        }

        internal void Wake()
        {
            awoken = true;
            Engine.Send(this, "Awake");
        }
    }
}
