// Stand-in for the Unity engine (UnityEngine): Instantiate's copy of an object tree. Serialized fields
// (public or [SerializeField]) are copied; references into the tree point at the copy's own objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool worldSpace = false)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return CloneAsset(original);
            Object result = null;
            EngineHost.Build(() =>
            {
                var map = new Dictionary<Object, Object>();
                GameObject copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields((Component)pair.Value, c, map);
                bool active = copy.activeSelfState;
                copy.activeSelfState = false;
                if (parent != null) copy.transform.SetParent(parent, worldSpace);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                copy.activeSelfState = active;
                if (copy.activeInHierarchy) EngineHost.Activate(copy);
                result = map[original];
            });
            return result;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfState = source.activeSelfState;
            map[source] = copy;
            map[source.transform] = copy.transform;
            CopyTransform(copy.transform, source.transform);
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentInternal = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyTransform(Transform to, Transform from)
        {
            to.localPosition = from.localPosition; to.localRotation = from.localRotation; to.localScale = from.localScale;
            if (to is RectTransform rt && from is RectTransform rf)
            {
                rt.anchorMin = rf.anchorMin; rt.anchorMax = rf.anchorMax; rt.pivot = rf.pivot; rt.sizeDelta = rf.sizeDelta;
            }
        }

        static bool IsEngineType(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro") || ns.StartsWith("DG") || ns.StartsWith("FTRuntime") || ns.StartsWith("SubtitltesTool");
        }

        static void CopyFields(Component to, Component from, Dictionary<Object, Object> map)
        {
            if (to is Behaviour b) b.enabled = ((Behaviour)from).enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsNotSerialized || f.IsLiteral) continue;
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || IsEngineType(t);
                    if (!serialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (value is Events.UnityEventBase e) return e.Copy();
            if (t.IsSerializable && !(value is Delegate))
            {
                object copy = FormatterServices.GetUninitializedObject(t);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(Fields))
                        if (!f.IsNotSerialized) f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            // A field of a non-serializable class keeps pointing at the original's object here;
            // Unity does not copy such a field, so its clone keeps the value its constructor gave.
            return value;
        }

        static Object CloneAsset(Object original)
        {
            // Assets are copied shallowly here, so arrays and class-typed fields are shared with
            // the original, where Unity copies an asset's serialized data.
            Object copy = original.MemberwiseCopy();
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }

    public partial class Object
    {
        internal Object MemberwiseCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.instanceId = nextId++;
            return copy;
        }
    }

    public partial class Transform
    {
        internal Transform parentInternal { set { parentTransform = value; } }
    }
}
