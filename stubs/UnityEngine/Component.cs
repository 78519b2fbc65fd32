// Stand-in for Unity's engine: UnityEngine.Component, Behaviour, MonoBehaviour (coroutines, Invoke) and Transform
// (parent/children, positions, Find that creates missing children).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        // Engine bookkeeping (never copied by Instantiate).
        internal bool awoken, started, startQueued;

        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine at once up to its first yield; the engine loop resumes it.
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        // Stops the coroutine started with this very enumerator (a new enumerator matches nothing, as in Unity).
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Engine.coroutines)
                if (ReferenceEquals(co.owner, this) && ReferenceEquals(co.root, routine)) co.done = true;
        }

        public void StopAllCoroutines() { Engine.StopAll(this); }

        // Calls the method (by name, private too) after time seconds of game time.
        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Timer(this, methodName, Engine.now + time)); }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 local;

        internal Transform()
        {
        }

        public Transform parent { get; private set; }

        internal Transform root { get { return parent is null ? this : parent.root; } }

        public Vector3 localPosition { get { return local; } set { local = value; } }

        public Vector3 position
        {
            get { return parent is null ? local : parent.position + local; }
            set { local = parent is null ? value : value - parent.position; }
        }

        public Vector3 localScale { get; set; } = Vector3.one;

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (!(parent is null)) parent.children.Remove(this);
            parent = newParent;
            if (!(newParent is null)) newParent.children.Add(this);
            if (worldPositionStays) position = world;
            if (wasActive != gameObject.activeInHierarchy) Engine.HierarchyActiveChanged(gameObject, !wasActive);
        }

        // Finds a child by name or path ("a/b"); missing children along the path are created.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.children.Find(c => c.gameObject.name == part);
                if (next is null)
                {
                    next = new GameObject(part).transform;
                    next.SetParent(t, false);
                }
                t = next;
            }
            return t;
        }

        internal Transform FindExisting(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
                if (part.Length > 0 && (t = t.children.Find(c => c.gameObject.name == part)) is null) return null;
            return t;
        }
    }
}
