// Stand-in for Unity's engine: UnityEngine.GameObject (name, tag, active flag, Transform, components,
// component lookups that add what is missing, Find that creates what is missing, BroadcastMessage).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool dontDestroyOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public string tag { get; set; } = "Untagged";

        public Transform transform { get; }

        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get { return activeSelfField && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool wasActive = activeInHierarchy;
            activeSelfField = value;
            if (wasActive != activeInHierarchy) Engine.HierarchyActiveChanged(this, !wasActive);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) { return Engine.AddComponent(this, type, 0); }

        // Unity's lookup; here a missing component is added (no scene: every reference resolves).
        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return Engine.AddIfConcrete<T>(this);
        }

        public T GetComponentInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found, true);
            // Where nothing matches, this stub falls back to Engine.AddIfConcrete on this object;
            // Unity returns null.
            return found.Count > 0 ? found[0] : Engine.AddIfConcrete<T>(this);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            Collect(found, false);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
                if (t.gameObject.activeInHierarchy)
                    foreach (Component c in t.gameObject.components)
                        if (c is T found) return found;
            // With no match anywhere up the chain, the stub falls back to Engine.AddIfConcrete on
            // the root object, whereas Unity returns null.
            return Engine.AddIfConcrete<T>(transform.root.gameObject);
        }

        private bool Collect<T>(List<T> found, bool firstOnly)
        {
            if (!activeInHierarchy) return false;
            foreach (Component c in components)
                if (c is T t) { found.Add(t); if (firstOnly) return true; }
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.Collect(found, firstOnly) && firstOnly) return true;
            return false;
        }

        // Calls the method (private too) on every component of this object and its active children that has it.
        public void BroadcastMessage(string methodName, object parameter = null)
        {
            List<GameObject> targets = new List<GameObject>();
            Engine.Subtree(this, targets, true);
            bool received = false;
            foreach (GameObject go in targets)
                received |= Engine.SendMessage(go, methodName, parameter);
            if (!received) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // Finds an active object by name or path ("a/b"); what is missing is created.
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            string rest = string.Join("/", parts, 1, parts.Length - 1);
            GameObject first = null;
            for (int i = Engine.objects.Count - 1; i >= 0; i--)
            {
                GameObject go = Engine.objects[i];
                if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
                if (rest.Length == 0) return go;
                Transform t = go.transform.FindExisting(rest);
                if (!(t is null) && t.gameObject.activeInHierarchy) return t.gameObject;
                if (first is null) first = go;
            }
            if (first is null) first = new GameObject(parts[0]);
            return rest.Length == 0 ? first : first.transform.Find(rest).gameObject;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined simply matches no object here; Unity throws a
            // UnityException for it.
            return Engine.objects.FindAll(go => !go.destroyed && go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }
}
