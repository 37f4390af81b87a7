// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and the scene hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Deferred to the end of the frame, as in Unity.</summary>
        public static void Destroy(Object o)
        {
            Engine.doomed.Add(o);
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Engine.Copy(original, null, original.transform.position, original.transform.rotation);
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            return Engine.Copy(original, parent, position, rotation);
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name = "GameObject", params Type[] components)
        {
            this.name = name;
            activeSelf = true;
            // Only RectTransform is taken from the type list, and other types are not added,
            // unlike Unity's constructor, which adds each listed component.
            this.components.Add(components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            this.components[0].gameObject = this;
            Engine.objects.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get; private set; }
        public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        /// <summary>Activation runs Awake (once) then OnEnable on each component; deactivation runs OnDisable.</summary>
        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy)
            {
                Engine.Activate(this, !was);
            }
        }

        public static GameObject Find(string name)
        {
            // This compares the whole name only; Unity's Find also takes a path with slashes
            // through the hierarchy.
            return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                component.Wake();
            }
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
        /// <summary>
        /// Inactive descendants are included here; Unity's GetComponentsInChildren leaves them out
        /// unless includeInactive is true.
        /// </summary>
        public T[] GetComponentsInChildren<T>() { return Hierarchy().SelectMany(g => g.components.OfType<T>()).ToArray(); }

        /// <summary>
        /// Inactive ancestors are searched here too; Unity's GetComponentInParent skips inactive
        /// objects by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T component = t.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return default(T);
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            return new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Hierarchy()));
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }

        internal void Send(string message)
        {
            Engine.Method(GetType(), message)?.Invoke(this, null);
        }

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (this is Behaviour behaviour && behaviour.enabled)
            {
                Send("OnEnable");
            }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    if (awoken && gameObject.activeInHierarchy)
                    {
                        Send(value ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs to the first yield at once; the rest in later frames while the object stays active.</summary>
        public void StartCoroutine(System.Collections.IEnumerator routine)
        {
            Engine.Routine r = new Engine.Routine { owner = this, routine = routine };
            r.Step();
            if (!r.done)
            {
                Engine.routines.Add(r);
            }
        }

        public void StartCoroutine(string methodName)
        {
            StartCoroutine((System.Collections.IEnumerator)Engine.Method(GetType(), methodName).Invoke(this, null));
        }

        public void Invoke(string methodName, float time)
        {
            StartCoroutine(Delay(methodName, time));
        }

        System.Collections.IEnumerator Delay(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Send(methodName);
        }
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get; private set; }

        /// <summary>Keeps the world position and rotation, as Unity's SetParent does by default.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            position = p;
            rotation = r;
        }

        public Vector3 position
        {
            get { return parent ? parent.position + parent.rotation * localPosition : localPosition; }
            set { localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value; }
        }

        public Quaternion rotation
        {
            get { return parent ? parent.rotation * localRotation : localRotation; }
            set { localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Transform root { get { return parent ? parent.root : this; } }
        public int childCount { get { return children.Count; } }

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self)
                localRotation = localRotation * Quaternion.Euler(eulers);
            else
                rotation = Quaternion.Euler(eulers) * rotation;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }
    }

    public class RectTransform : Transform
    {
    }

    public enum Space { World, Self }
}
