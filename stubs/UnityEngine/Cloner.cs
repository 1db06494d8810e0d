// Stand-in for the Unity engine's serializer as Instantiate and the inspector use it: copies the serialized fields
// (public or [SerializeField]) of components and ScriptableObjects, remapping references inside a copied hierarchy,
// and gives serialized lists and [Serializable] classes an empty value as the inspector does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Vector3? position)
        {
            if (original is GameObject go) return CloneTree(go, position);
            if (original is Component c)
            {
                GameObject copy = CloneTree(c.gameObject, position);
                int index = c.gameObject.components.IndexOf(c);
                return copy.components[index];
            }
            if (original is ScriptableObject)
            {
                Object so = (Object)Activator.CreateInstance(original.GetType());
                CopyFields(original, so, null);
                so.name = original.name + "(Clone)";
                return so;
            }
            // Any other object gets a fresh instance carrying only the name, with no fields copied
            // and no (Clone) suffix, unlike Unity's Instantiate, which copies its data.
            Object plain = (Object)Activator.CreateInstance(original.GetType());
            plain.name = original.name;
            return plain;
        }

        static GameObject CloneTree(GameObject original, Vector3? position)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = null;
            EngineLoop.Suspend(() =>
            {
                root = CopyObjects(original, null, map);
                foreach (KeyValuePair<object, object> pair in map)
                {
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                }
                root.name = original.name + "(Clone)";
                if (position.HasValue) root.transform.position = position.Value;
            });
            if (root.activeInHierarchy) EngineLoop.WakeTree(root);
            return root;
        }

        static GameObject CopyObjects(GameObject original, Transform parent, Dictionary<object, object> map)
        {
            Type[] types = original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            GameObject copy = new GameObject(original.name, types);
            copy.SetActiveQuiet(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in original.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(cc);
                EngineLoop.ComponentAdded(cc);
                map[c] = cc;
            }
            foreach (Transform child in original.transform.children)
            {
                CopyObjects(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    yield return f;
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Jagged and multidimensional arrays and lists of lists pass this check, though Unity
            // does not serialize them.
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsSerializable || t.Namespace == "UnityEngine";
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            // A null list or [Serializable] class field stays null in the copy, whereas Unity's
            // serializer gives it an empty value.
            if (value == null) return null;
            if (value is Object)
            {
                return map != null && map.TryGetValue(value, out object mapped) ? mapped : value;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (!t.IsSerializable) return value;
            // The copy follows the value's runtime type and nests without limit; Unity copies by
            // the field's declared type and stops at ten levels.
            object clone = Activator.CreateInstance(t);
            CopyFields(value, clone, map);
            return clone;
        }

        /// <summary>The inspector never leaves a serialized list or [Serializable] class empty-handed.</summary>
        internal static void FillSerializedDefaults(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(target) != null || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)) continue;
                if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(target, Activator.CreateInstance(t));
            }
        }
    }
}
