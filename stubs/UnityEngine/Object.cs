// Stand-in for the Unity engine (UnityEngine): objects, the scene hierarchy and the frame loop, with only
// the members that the game's scripts call. Not Unity: the host (example/, tests/) builds the scene, puts
// the prefabs into Resources.assets and steps the frames with PlayerLoop.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool m_destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.m_destroyed;
            bool bNull = ReferenceEquals(b, null) || b.m_destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                PlayerLoop.s_destroy.Add(obj);
            }
        }

        public static GameObject Instantiate(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = GameObject.copyTree(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                copyFields(pair.Key, pair.Value, map);
            }
            if (copy.activeInHierarchy)
            {
                // Only OnEnable is sent to the copy's scripts; this stub never sends Awake, while
                // Unity sends Awake to each script of an instantiated object before OnEnable.
                GameObject.changed(copy, true);
            }
            return copy;
        }

        // Public fields are copied; references inside the copy point at the copies, and lists are the copy's own.
        static void copyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            // Every public instance field is copied and no private one, while Unity copies
            // serialized fields: private SerializeField values are lost here, and public fields
            // that Unity cannot serialize are still copied.
            foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                object value = field.GetValue(from);
                if (value is IList list && field.FieldType.IsGenericType)
                {
                    IList own = (IList)Activator.CreateInstance(field.FieldType);
                    foreach (object item in list)
                    {
                        own.Add(item is Object o && map.ContainsKey(o) ? map[o] : item);
                    }
                    value = own;
                }
                else if (value is Object obj && map.ContainsKey(obj))
                {
                    value = map[obj];
                }
                field.SetValue(to, value);
            }
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool m_active = true;
        internal List<Component> m_components = new List<Component>();

        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = (Transform)attach(new Transform());
        }

        public bool activeSelf
        {
            get { return m_active; }
        }

        public bool activeInHierarchy
        {
            get { return m_active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            m_active = value;
            if (was != activeInHierarchy)
            {
                changed(this, value);
            }
        }

        internal static void changed(GameObject go, bool enable)
        {
            foreach (MonoBehaviour behaviour in go.m_components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.call(enable ? "OnEnable" : "OnDisable");
            }
            foreach (Transform child in go.transform.m_children.ToList())
            {
                if (child.gameObject.m_active)
                {
                    changed(child.gameObject, enable);
                }
            }
        }

        internal Component attach(Component component)
        {
            component.m_gameObject = this;
            m_components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                PlayerLoop.s_behaviours.Add(behaviour);
            }
            return component;
        }

        internal static GameObject copyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, while Unity's Instantiate adds (Clone) to the
            // name of the copied root.
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, m_active = original.m_active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null)
            {
                copy.transform.m_parent = parent;
                parent.m_children.Add(copy.transform);
            }
            foreach (Component component in original.m_components.Where(c => !(c is Transform)))
            {
                map[component] = copy.attach((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (Transform child in original.transform.m_children)
            {
                copyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = (T)attach(new T());
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.call("OnEnable");
            }
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return m_components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        // Active objects only, as in Unity.
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();
            collect(found);
            return found.ToArray();
        }

        void collect<T>(List<T> found)
        {
            // Only this object's own active flag is checked, so a search that starts under an
            // inactive parent still finds components, while Unity checks activeInHierarchy and
            // finds none.
            if (m_active)
            {
                found.AddRange(m_components.OfType<T>());
                foreach (Transform child in transform.m_children)
                {
                    child.gameObject.collect(found);
                }
            }
        }

        public T GetComponentInParent<T>() where T : Component
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T component = t.gameObject.GetComponent<T>();
                if (component != null)
                {
                    return component;
                }
            }
            return null;
        }

        public void SendMessage(string methodName, object value)
        {
            // With no script that has the method, nothing happens, while Unity's SendMessage logs
            // an error by default when there is no receiver.
            foreach (MonoBehaviour behaviour in m_components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return m_gameObject.GetComponent<T>();
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool m_started;
        static Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        // Calls a script's message by name, as Unity does; an exception is logged and the frame goes on.
        internal void call(string method, params object[] args)
        {
            if (!s_methods.TryGetValue((GetType(), method), out MethodInfo info))
            {
                info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                s_methods[(GetType(), method)] = info;
            }
            try
            {
                if (info != null && info.GetParameters().Length == args.Length)
                {
                    info.Invoke(this, args);
                }
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(GetType().Name + "." + method + ": " + e.InnerException);
            }
        }

        public void Invoke(string methodName, float time)
        {
            InvokeRepeating(methodName, time, 0);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            PlayerLoop.s_invokes.Add(new PlayerLoop.Call { behaviour = this, method = methodName, due = PlayerLoop.s_time + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            PlayerLoop.s_invokes.RemoveAll(c => c.behaviour == this && c.method == methodName);
        }
    }

    // The frame loop that Unity runs; the host calls Step once a frame.
    public static class PlayerLoop
    {
        internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static List<Object> s_destroy = new List<Object>();
        internal static List<Call> s_invokes = new List<Call>();
        internal static double s_time;

        internal class Call
        {
            public MonoBehaviour behaviour;
            public string method;
            public double due;
            public float repeat;
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            s_time += Time.deltaTime;
            List<MonoBehaviour> live = s_behaviours.Where(b => b.gameObject.activeInHierarchy).ToList();
            foreach (MonoBehaviour behaviour in live.Where(b => !b.m_started).ToList())
            {
                behaviour.m_started = true;
                behaviour.call("Start");
            }
            // Each frame sends only Start, Update and the invokes that are due; this stub has no
            // FixedUpdate, LateUpdate or coroutines, all of which Unity runs.
            foreach (MonoBehaviour behaviour in live)
            {
                if (behaviour != null && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.call("Update");
                }
            }
            Call next;
            while ((next = s_invokes.Where(c => c.due <= s_time + 1e-4).OrderBy(c => c.due).FirstOrDefault()) != null)
            {
                if (next.repeat > 0)
                {
                    next.due += next.repeat;
                }
                else
                {
                    s_invokes.Remove(next);
                }
                next.behaviour.call(next.method);
            }
            Input.keyDown = KeyCode.None;
            endOfFrame();
        }

        static void endOfFrame()
        {
            while (s_destroy.Count > 0)
            {
                // Each queued object is cast to GameObject, so destroying a component throws here,
                // while Unity's Destroy removes just that component from its object.
                GameObject go = (GameObject)s_destroy[0];
                s_destroy.RemoveAt(0);
                if (go.m_destroyed)
                {
                    continue;
                }
                if (go.activeInHierarchy)
                {
                    GameObject.changed(go, false);
                }
                go.transform.m_parent?.m_children.Remove(go.transform);
                kill(go);
            }
        }

        static void kill(GameObject go)
        {
            foreach (Transform child in go.transform.m_children.ToList())
            {
                kill(child.gameObject);
            }
            foreach (Component component in go.m_components)
            {
                if (component is MonoBehaviour behaviour)
                {
                    behaviour.call("OnDestroy");
                    s_behaviours.Remove(behaviour);
                    s_invokes.RemoveAll(c => c.behaviour == behaviour);
                }
                component.m_destroyed = true;
            }
            go.m_destroyed = true;
        }
    }
}
