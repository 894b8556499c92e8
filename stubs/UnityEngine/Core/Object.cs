// Stand-in for UnityEngine.Object: identity (a destroyed Object equals null and is false), Instantiate as a deep clone
// with references inside the clone remapped, Destroy at end of frame, DontDestroyOnLoad, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal static List<Object> sLive = new List<Object>();
        static int sNextId;
        internal int mId;
        internal bool mDestroyed;
        internal string mName = "";

        public Object() { HostRegister(); }

        internal void HostRegister()
        {
            mId = ++sNextId;
            mDestroyed = false;
            sLive.Add(this);
        }

        public string name
        {
            get { Component c = this as Component; return c is not null && c.mGameObject is not null ? c.mGameObject.mName : mName; }
            set
            {
                Component c = this as Component;
                if (c is not null && c.mGameObject is not null) c.mGameObject.mName = value ?? "";
                else mName = value ?? "";
            }
        }

        public static implicit operator bool(Object o) => o is not null && !o.mDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (a is null) return b is null || b.mDestroyed;
            if (b is null) return a.mDestroyed;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && mDestroyed;
        public override int GetHashCode() => mId;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => HostClone.Clone(original, false, Vector3.zero, Quaternion.identity);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => HostClone.Clone(original, true, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (obj) HostLoop.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.mGameObject;
            if (g) g.mTransform.root.mGameObject.mDontDestroy = true;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (Object o in sLive)
                if (!o.mDestroyed && type.IsInstanceOfType(o) && HostLoop.InScene(o, true)) found.Add(o);
            Array arr = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        internal static IEnumerable<T> HostAll<T>() where T : Object
        {
            var list = new List<T>();
            foreach (Object o in sLive)
                if (o is T t && !o.mDestroyed && HostLoop.InScene(o, false)) list.Add(t);
            return list;
        }
    }

    static class HostClone
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly MethodInfo sMemberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, bool place, Vector3 pos, Quaternion rot)
        {
            if (original is null || original.mDestroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.mGameObject;
            if (src is null)
            {
                Object copy = CopyAsset(original, map);
                copy.mName = original.mName + "(Clone)";
                return copy;
            }
            var comps = new List<(Component, Component)>();
            GameObject root = CloneGo(src, map, comps);
            root.mName = src.mName + "(Clone)";
            Transform st = src.mTransform, t = root.mTransform;
            t.mLocalPosition = place ? pos : st.position;
            t.mLocalRotation = place ? rot : st.rotation;
            t.mLocalScale = st.mLocalScale;
            // Every field is copied, private ones included, while Unity's serialization leaves
            // private fields without SerializeField at their initial values in the clone.
            foreach (var (s, c) in comps) CopyFields(s, c, typeof(Component), map);
            foreach (var (s, c) in comps)
            {
                try { c.HostCloned(); } catch (Exception e) { HostLoop.LogException(e); }
            }
            HostLoop.Created(root);
            return ReferenceEquals(src, original) ? root : (Object)map[original];
        }

        static GameObject CloneGo(GameObject src, Dictionary<object, object> map, List<(Component, Component)> comps)
        {
            var g = new GameObject(src.mName, false);
            g.tag = src.tag;
            g.layer = src.layer;
            g.mActiveSelf = src.mActiveSelf;
            map[src] = g;
            map[src.mTransform] = g.mTransform;
            g.mTransform.mLocalPosition = src.mTransform.mLocalPosition;
            g.mTransform.mLocalRotation = src.mTransform.mLocalRotation;
            g.mTransform.mLocalScale = src.mTransform.mLocalScale;
            comps.Add((src.mTransform, g.mTransform));
            foreach (Component c in src.mComponents.ToArray())
            {
                if (c is Transform || c.mDestroyed) continue;
                Component copy = g.HostAttach(c.GetType());
                map[c] = copy;
                comps.Add((c, copy));
            }
            foreach (Transform child in src.mTransform.mChildren.ToArray())
            {
                if (child.mDestroyed) continue;
                CloneGo(child.mGameObject, map, comps).mTransform.HostLink(g.mTransform);
            }
            return g;
        }

        static Object CopyAsset(Object original, Dictionary<object, object> map)
        {
            Object copy;
            try { copy = (Object)Activator.CreateInstance(original.GetType(), true); }
            catch (MissingMethodException)
            {
                copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
                copy.HostRegister();
            }
            map[original] = copy;
            CopyFields(original, copy, typeof(Object), map);
            return copy;
        }

        static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map)
        {
            if (src is Transform) return;
            for (Type t = src.GetType(); t != null && t != stop && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    f.SetValue(dst, Remap(f.GetValue(src), map, f.IsPublic && !f.IsNotSerialized));
        }

        static object Remap(object v, Dictionary<object, object> map, bool deep)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsValueType || v is string || v is Delegate || v is Type || v is MemberInfo) return v;
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Array a && a.Rank == 1)
            {
                Array copy = (Array)a.Clone();
                map[v] = copy;
                Type et = t.GetElementType();
                if (!et.IsValueType && et != typeof(string))
                    for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map, deep), i);
                return copy;
            }
            if (t.IsGenericType && t.Namespace == "System.Collections.Generic")
            {
                try
                {
                    if (v is IList list)
                    {
                        var copy = (IList)Activator.CreateInstance(t);
                        map[v] = copy;
                        foreach (object e in list) copy.Add(Remap(e, map, deep));
                        return copy;
                    }
                    // Dictionaries are copied with their entries, though Unity's serializer does
                    // not serialize dictionaries at all.
                    if (v is IDictionary dict)
                    {
                        var copy = (IDictionary)Activator.CreateInstance(t);
                        map[v] = copy;
                        foreach (DictionaryEntry e in dict) copy[e.Key] = Remap(e.Value, map, deep);
                        return copy;
                    }
                    object c2 = Activator.CreateInstance(t, v);
                    map[v] = c2;
                    return c2;
                }
                catch (Exception) { return v; }
            }
            if (deep && t.IsClass && t.IsSerializable && t.Assembly != typeof(object).Assembly)
            {
                object copy = sMemberwise.Invoke(v, null);
                map[v] = copy;
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(Fields))
                        f.SetValue(copy, Remap(f.GetValue(v), map, f.IsPublic && !f.IsNotSerialized));
                return copy;
            }
            return v;
        }
    }
}
