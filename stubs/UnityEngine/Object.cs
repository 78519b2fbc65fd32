// Stand-in for Unity's engine: UnityEngine.Object (base of all engine objects: name, "destroyed equals null",
// Instantiate, Destroy, DontDestroyOnLoad, FindObjectOfType) and the SerializeField attribute.
using System;

#pragma warning disable 660, 661 // == and != compare like Unity; Equals/GetHashCode stay reference based

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    public class Object
    {
        private string objectName;
        internal bool destroyed, doomed;

        public string name
        {
            get { Component c = this as Component; return c is null ? objectName : c.gameObject.name; }
            set { Component c = this as Component; if (c is null) objectName = value; else c.gameObject.name = value; }
        }

        // Unity: an object that has been destroyed compares equal to null.
        private static bool IsNull(Object o) { return o is null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original); }

        // Destroy is carried out at the end of the current frame (OnDisable/OnDestroy then).
        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!(go is null)) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        // The live object of that type (active ones first), or a new GameObject carrying it.
        public static T FindObjectOfType<T>() where T : Object { return (T)Engine.FindObjectOfType(typeof(T)); }
    }
}
