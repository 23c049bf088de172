// Stand-in for the Unity engine (namespace UnityEngine): objects, components and behaviours, written
// from what src/ calls so that the game's scripts run unchanged from host/. It is not Unity.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_iLastId;
        internal readonly int id = ++s_iLastId;
        string m_sName;

        public virtual string name { get { return m_sName; } set { m_sName = value; } }

        internal virtual bool IsDestroyed { get { return false; } }

        /// <summary>False for null and for destroyed objects, as scripts test with !obj.</summary>
        public static implicit operator bool(Object o) { return o != null && !o.IsDestroyed; }

        /// <summary>
        /// Only a GameObject can be cloned here, because the cast throws for a component. Unity
        /// also accepts a component and clones its object.
        /// </summary>
        public static Object Instantiate(Object original) { return Engine.Instantiate((GameObject)original, null); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The rotation is ignored in this stub, whereas Unity applies it to the clone.
            return Engine.Instantiate((GameObject)original, position);
        }

        /// <summary>Takes effect at the end of the frame, children included; null is ignored.</summary>
        public static void Destroy(Object o)
        {
            // Destroying a component does nothing here, since only GameObjects are queued. Unity
            // removes the component.
            GameObject go = o as GameObject;
            if (go) Engine.pendingDestroy.Add(go);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            GameObject go = o is Component ? ((Component)o).gameObject : o as GameObject;
            if (go && Engine.roots.Remove(go)) Engine.keptRoots.Add(go);
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            if (inScene) Engine.roots.Add(this);
        }

        internal override bool IsDestroyed { get { return destroyed; } }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        /// <summary>Used by the host to build objects; a behaviour added to a running scene awakes at once.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (c is MonoBehaviour && Engine.InScene(this)) Engine.Awake((MonoBehaviour)(object)c);
            return c;
        }

        public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

        public static GameObject Find(string name) { return Engine.Objects().FirstOrDefault(g => g.name == name); }

        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Objects().Where(g => g.tag == tag).ToArray(); }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        internal override bool IsDestroyed { get { return gameObject.destroyed; } }

        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }

        internal Component CloneShallow()
        {
            Component c = (Component)MemberwiseClone();
            c.OnCloned();
            return c;
        }

        internal virtual void OnCloned() { }
    }

    public sealed class Transform : Component
    {
        Vector3 m_v3Local;
        Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get { return m_v3Local; } set { m_v3Local = value; } }

        public Vector3 position
        {
            // World position is the parent's position plus the local offset, with no rotation or
            // scale as Unity would apply.
            get { return m_parent == null ? m_v3Local : m_parent.position + m_v3Local; }
            set { m_v3Local = m_parent == null ? value : value - m_parent.position; }
        }

        /// <summary>Setting a parent keeps the world position and takes the object out of the scene's roots.</summary>
        public Transform parent
        {
            get { return m_parent; }
            set
            {
                Vector3 v3World = position;
                if (m_parent != null) m_parent.children.Remove(this);
                else Engine.roots.Remove(gameObject);
                m_parent = value;
                // A null parent throws here, whereas in Unity it makes the object a root again.
                value.children.Add(this);
                position = v3World;
            }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }
    }

    public class MonoBehaviour : Component
    {
        internal List<Routine> routines = new List<Routine>();
        internal bool awoken, started;

        internal override void OnCloned()
        {
            routines = new List<Routine>();
            awoken = started = false;
        }

        /// <summary>Finds the IEnumerator method of that name and runs it at once up to its first yield.</summary>
        public void StartCoroutine(string methodName)
        {
            IEnumerator it = Engine.Call(this, methodName, null) as IEnumerator;
            if (it == null) return;
            Routine r = new Routine { name = methodName, steps = it };
            routines.Add(r);
            r.Step(this);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Routine r in routines.Where(r => r.name == methodName)) r.done = true;
        }

        public static void print(object message) { Debug.Log(message); }
    }

    internal sealed class Routine
    {
        public string name;
        public IEnumerator steps;
        public double until;
        public long frame;
        public bool done;

        public void Step(MonoBehaviour owner)
        {
            try
            {
                done = !steps.MoveNext();
            }
            catch (System.Exception e)
            {
                Engine.Report(owner, name, e);
                done = true;
            }
            if (done) return;
            WaitForSeconds wait = steps.Current as WaitForSeconds;
            until = Engine.time + (wait == null ? 0 : wait.seconds);
            frame = Engine.frame;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly double seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
