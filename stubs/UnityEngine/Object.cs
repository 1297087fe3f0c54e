// A stand-in for the Unity engine's API, not the engine: objects, components and the frame loop
// that the example runs in Unity's place (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !a && !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// The rotation argument is ignored and the clone is always activated, unlike Unity, which
        /// applies the rotation and keeps the original's active state.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var from = original as GameObject ?? (original as Component).gameObject;
            var copy = Copy(from, null);
            copy.name = from.name + "(Clone)";
            copy.SetActive(true);
            copy.transform.position = position;
            return original is GameObject ? copy as T : copy.components[from.components.IndexOf(original as Component)] as T;
        }

        static GameObject Copy(GameObject from, Transform parent)
        {
            var copy = new GameObject(from.name);
            copy.transform.parent = parent;
            copy.transform.localPosition = from.transform.localPosition;
            copy.transform.angle = from.transform.angle;
            copy.SetActive(from.activeSelf);
            foreach (var c in from.components.Skip(1))
            {
                // A shallow copy: a field pointing at another object in the copied hierarchy still
                // points at the original's, unlike Unity, which remaps such references to the
                // clone.
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            foreach (var child in from.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }

        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj, Time.time + t));

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        /// <summary>
        /// Only the flag changes, and no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T GetComponentInParent<T>() where T : class => GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() where T : class => gameObject.GetComponentInParent<T>();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal float angle;
        public Vector3 localPosition;

        float worldAngle
        {
            get => angle + (parent ? parent.worldAngle : 0);
            set => angle = value - (parent ? parent.worldAngle : 0);
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                var p = position;
                var a = worldAngle;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                worldAngle = a;
            }
        }

        public Vector3 position
        {
            get => parent ? parent.position + Turn(localPosition, parent.worldAngle) : localPosition;
            set => localPosition = parent ? Turn(value - parent.position, -parent.worldAngle) : value;
        }

        public Vector3 up
        {
            get => Turn(new Vector3(0, 1, 0), worldAngle);
            set => worldAngle = MathF.Atan2(-value.x, value.y);
        }

        static Vector3 Turn(Vector3 v, float a) =>
            new Vector3(v.x * MathF.Cos(a) - v.y * MathF.Sin(a), v.x * MathF.Sin(a) + v.y * MathF.Cos(a), v.z);
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(v => v.target == this && v.method == methodName);

        public static void print(object message) => Console.WriteLine(message);

        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    // The host's side: what Unity does each frame for the scene the example builds.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(Object target, float due)> destroys = new List<(Object, float)>();
        static int frames;

        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
            Input.held.Clear();
            Input.button = -1;
            frames = 0;
            Time.time = 0;
        }

        static bool Due(float due) => due <= Time.time + 0.0001f;

        public static void Frame()
        {
            var live = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (var b in live.Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (var b in live) b.Send("FixedUpdate");
            foreach (var r in Object.FindObjectsOfType<Rigidbody2D>()) r.position += r.velocity * Time.fixedDeltaTime;
            if (Input.button >= 0) PointerDown();
            foreach (var b in live) b.Send("Update");
            for (int i; (i = invokes.FindIndex(v => Due(v.due))) >= 0;)
            {
                var v = invokes[i];
                invokes.RemoveAt(i);
                if (v.target) v.target.Send(v.method);
            }
            foreach (var d in destroys.Where(d => Due(d.due)).ToList())
            {
                destroys.Remove(d);
                Kill(d.target);
            }
            Input.button = -1;
            Time.time = ++frames * Time.fixedDeltaTime;
        }

        static void PointerDown()
        {
            Vector2 point = Object.FindObjectOfType<Camera>().ScreenToWorldPoint(Input.mousePosition);
            Object.FindObjectsOfType<BoxCollider2D>().Where(c => c.Holds(point)).OrderBy(c => c.transform.position.z).FirstOrDefault()
                ?.GetComponentInParent<EventSystems.IPointerDownHandler>()?.OnPointerDown(new EventSystems.PointerEventData());
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is not GameObject g) return;
            objects.Remove(g);
            g.components.ForEach(c => c.destroyed = true);
            g.transform.children.ForEach(c => Kill(c.gameObject));
        }
    }
}
