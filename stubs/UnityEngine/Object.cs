// Stand-in for the Unity engine, not the engine itself: the objects, components and frame step
// that the scripts in src/ and the start in example/ use, kept as plain as they can be.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // copies the object with its children and components; a field that points into the copied
        // tree points at the copy
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var copies = new Dictionary<Object, Object>();
            var copy = Copy(original, copies);
            foreach (var c in copies.Values)
                foreach (var f in Fields(c.GetType()))
                    if (f.GetValue(c) is Object o && copies.TryGetValue(o, out var to)) f.SetValue(c, to);
            copy.transform.parent = parent;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(true);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> copies)
        {
            var copy = (GameObject)original.MemberwiseClone();
            copies[original] = copy;
            copy.components = original.components.Select(c => (Component)(copies[c] = (Component)c.MemberwiseClone())).ToList();
            var children = Engine.objects.Where(o => o.transform.parent == original.transform).ToList();
            Engine.objects.Add(copy);
            foreach (var child in children) Copy(child, copies);
            return copy;
        }

        static IEnumerable<FieldInfo> Fields(System.Type t) => t == null ? [] :
            t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Concat(Fields(t.BaseType));

        // the object and its children leave at the end of the step
        public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);

        public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new();

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        // active while it and all its parents are
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();

        // calls the named method with the value on each component that has it, while active
        public void SendMessage(string methodName, object value)
        {
            if (activeInHierarchy) foreach (var c in components.ToList()) Engine.Call(c, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Transform parent;

        // every turn in src/ is about one axis, so adding the angles gives the engine's result
        public void Rotate(Vector3 eulers) => rotation = new Quaternion(rotation.eulerAngles + eulers);
    }

    public class MonoBehaviour : Component
    {
        internal bool awake, started;

        // runs the routine to its first yield now, then on once a step after Update
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) Engine.coroutines.Add(routine);
        }

        public void StopCoroutine(IEnumerator routine) => Engine.coroutines.Remove(routine);
    }

    // the engine's frame step, which the start calls with a time step
    public static class Engine
    {
        public static readonly List<GameObject> objects = new();
        internal static readonly List<IEnumerator> coroutines = new();
        internal static readonly List<GameObject> destroyed = new();

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            if (SceneManager.pending != null)
            {
                objects.Clear();
                coroutines.Clear();
                SceneManager.Load();
            }
            // Awake, also on what an Awake creates, then Start
            List<MonoBehaviour> woken;
            while ((woken = Live<MonoBehaviour>().Where(b => !b.awake).ToList()).Count > 0)
                foreach (var b in woken)
                {
                    b.awake = true;
                    Call(b, "Awake");
                }
            foreach (var b in Live<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var rb in Live<Rigidbody>())
            {
                rb.velocity += Vector3.down * 9.81f * deltaTime;
                rb.transform.position += rb.velocity * deltaTime;
            }
            foreach (var b in Live<MonoBehaviour>())
                if (b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (var c in coroutines.ToList())
                if (!c.MoveNext()) coroutines.Remove(c);
            objects.RemoveAll(Destroyed);
            destroyed.Clear();
        }

        static bool Destroyed(GameObject o) => destroyed.Contains(o) || o.transform.parent != null && Destroyed(o.transform.parent.gameObject);

        internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToList();

        // the message methods are private, so they are found by name
        internal static void Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}
