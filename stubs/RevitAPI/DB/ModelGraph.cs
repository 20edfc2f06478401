// Part of the stand-in for the Revit host: plain types in place of RevitAPI.dll / RevitAPIUI.dll (see README).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// How the stand-in walks the objects of a document, for snapshots (<see cref="ModelSnapshot"/>) and element
    /// copies. An object is walked when it is a stand-in object (its instance fields, except those marked
    /// [NonSerialized], which hold session state such as the open transaction), an array, or a dictionary, list or
    /// set of the base library (by content). Everything else is a leaf kept as it is: primitives, strings, enums,
    /// ids, points, geometry, parameter definitions, delegates, types, objects of other assemblies; and objects
    /// outside the model (application, UI, transactions), which are neither walked nor restored.
    /// </summary>
    internal static class ModelGraph
    {
        private static readonly Assembly StandIn = typeof(Element).Assembly;

        private static readonly ConcurrentDictionary<Type, bool> walked = new ConcurrentDictionary<Type, bool>();

        private static readonly ConcurrentDictionary<Type, FieldInfo[]> fields = new ConcurrentDictionary<Type, FieldInfo[]>();

        private static readonly ConcurrentDictionary<Type, Func<object, object>[]> getters = new ConcurrentDictionary<Type, Func<object, object>[]>();

        private static readonly MethodInfo MemberwiseCloneMethod =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>True when objects of the type carry model state that is walked.</summary>
        internal static bool IsWalked(Type type) => walked.GetOrAdd(type, ComputeWalked);

        /// <summary>The state of a walked object: its field values, or its items (a dictionary: key, value, key, ...).</summary>
        internal static object[] Save(object obj)
        {
            switch (obj)
            {
                case Array array:
                    var items = new object[array.Length];
                    Array.Copy(array, items, array.Length);
                    return items;
                case IDictionary dictionary:
                    var pairs = new List<object>();
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        pairs.Add(entry.Key);
                        pairs.Add(entry.Value);
                    }
                    return pairs.ToArray();
                case IEnumerable collection when !IsStandIn(obj.GetType()):
                    return collection.Cast<object>().ToArray();
                default:
                    Func<object, object>[] read = GettersOf(obj.GetType());
                    var values = new object[read.Length];
                    for (int i = 0; i < read.Length; i++)
                    {
                        values[i] = read[i](obj);
                    }
                    return values;
            }
        }

        /// <summary>Writes a state given by <see cref="Save"/> back into the same object.</summary>
        internal static void Load(object obj, object[] state)
        {
            switch (obj)
            {
                case Array array:
                    Array.Copy(state, array, state.Length);
                    break;
                case IDictionary dictionary:
                    dictionary.Clear();
                    for (int i = 0; i < state.Length; i += 2)
                    {
                        dictionary.Add(state[i], state[i + 1]);
                    }
                    break;
                case IEnumerable _ when !IsStandIn(obj.GetType()):
                    Type type = obj.GetType();
                    type.GetMethod("Clear", Type.EmptyTypes).Invoke(obj, null);
                    MethodInfo add = AddMethod(type);
                    foreach (object item in state)
                    {
                        add.Invoke(obj, new[] { item });
                    }
                    break;
                default:
                    FieldInfo[] list = FieldsOf(obj.GetType());
                    Func<object, object>[] read = GettersOf(obj.GetType());
                    for (int i = 0; i < list.Length; i++)
                    {
                        object current = read[i](obj);
                        if (!ReferenceEquals(current, state[i]) && !(current is ValueType && current.Equals(state[i])))
                        {
                            list[i].SetValue(obj, state[i]);
                        }
                    }
                    break;
            }
        }

        /// <summary>Adds to the list each walked object the value is or holds (a struct is looked into).</summary>
        internal static void AddWalked(object value, List<object> found)
        {
            if (value == null)
            {
                return;
            }
            Type type = value.GetType();
            if (type.IsValueType)
            {
                if (!type.IsPrimitive && !type.IsEnum && (type.IsGenericType || IsStandIn(type)))
                {
                    foreach (FieldInfo field in FieldsOf(type))
                    {
                        AddWalked(field.GetValue(value), found);
                    }
                }
                return;
            }
            if (IsWalked(type))
            {
                found.Add(value);
            }
        }

        /// <summary>True when two saved values are the same: the same object, equal values, or points at the same place.</summary>
        internal static bool SameValue(object a, object b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            if (a == null || b == null || a.GetType() != b.GetType())
            {
                return false;
            }
            switch (a)
            {
                case XYZ p:
                    var q = (XYZ)b;
                    return p.X == q.X && p.Y == q.Y && p.Z == q.Z;
                case UV u:
                    var v = (UV)b;
                    return u.U == v.U && u.V == v.V;
                case string _:
                case ElementId _:
                    return a.Equals(b);
                default:
                    return a.GetType().IsValueType && a.Equals(b);
            }
        }

        /// <summary>
        /// A copy of the element (of the one the document holds, when given a wrapper) and of the objects it owns
        /// (its store of values, parameters, location, stored entities, ...). Other elements, the document, categories,
        /// definitions and leaves are shared; ids found in the map are replaced.
        /// </summary>
        internal static T CopyElement<T>(T element, IDictionary<ElementId, ElementId> idMap) where T : Element
        {
            var copies = new Dictionary<object, object>(ReferenceComparer.Instance);
            Element original = element.Self;
            return (T)CopyValue(original, original, copies, idMap);
        }

        private static object CopyValue(object value, Element root, Dictionary<object, object> copies,
            IDictionary<ElementId, ElementId> idMap)
        {
            if (value == null)
            {
                return null;
            }
            if (value is ElementId id)
            {
                return idMap != null && idMap.TryGetValue(id, out ElementId mapped) ? mapped : id;
            }
            if (copies.TryGetValue(value, out object done))
            {
                return done;
            }
            Type type = value.GetType();
            if (type.IsValueType)
            {
                if (type.IsPrimitive || type.IsEnum || !(type.IsGenericType || IsStandIn(type)))
                {
                    return value;
                }
                object boxed = value;
                foreach (FieldInfo field in FieldsOf(type))
                {
                    field.SetValue(boxed, CopyValue(field.GetValue(boxed), root, copies, idMap));
                }
                return boxed;
            }
            if (!IsWalked(type) || (!ReferenceEquals(value, root)
                && (value is Element || value is Document || value is Category || value is Definition || value is Binding)))
            {
                return value;
            }
            switch (value)
            {
                case Array array:
                    var arrayCopy = (Array)array.Clone();
                    copies[value] = arrayCopy;
                    for (int i = 0; i < arrayCopy.Length; i++)
                    {
                        arrayCopy.SetValue(CopyValue(array.GetValue(i), root, copies, idMap), i);
                    }
                    return arrayCopy;
                case IDictionary dictionary:
                    var dictionaryCopy = (IDictionary)Activator.CreateInstance(type);
                    copies[value] = dictionaryCopy;
                    foreach (DictionaryEntry entry in dictionary)
                    {
                        dictionaryCopy.Add(CopyValue(entry.Key, root, copies, idMap), CopyValue(entry.Value, root, copies, idMap));
                    }
                    return dictionaryCopy;
                case IEnumerable collection when !IsStandIn(type):
                    object collectionCopy = Activator.CreateInstance(type);
                    copies[value] = collectionCopy;
                    MethodInfo add = AddMethod(type);
                    foreach (object item in collection.Cast<object>().ToList())
                    {
                        add.Invoke(collectionCopy, new[] { CopyValue(item, root, copies, idMap) });
                    }
                    return collectionCopy;
                default:
                    object copy = MemberwiseCloneMethod.Invoke(value, null);
                    copies[value] = copy;
                    foreach (FieldInfo field in FieldsOf(type))
                    {
                        field.SetValue(copy, CopyValue(field.GetValue(value), root, copies, idMap));
                    }
                    return copy;
            }
        }

        private static bool IsStandIn(Type type) => type.Assembly == StandIn;

        /// <summary>The instance fields of the type and its bases, without those marked [NonSerialized].</summary>
        private static FieldInfo[] FieldsOf(Type type)
        {
            return fields.GetOrAdd(type, t =>
            {
                var list = new List<FieldInfo>();
                for (Type current = t; current != null && current != typeof(object); current = current.BaseType)
                {
                    list.AddRange(current.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                        | BindingFlags.DeclaredOnly).Where(f => !f.IsNotSerialized));
                }
                return list.ToArray();
            });
        }

        /// <summary>Compiled readers of the fields of <see cref="FieldsOf"/>, in the same order.</summary>
        private static Func<object, object>[] GettersOf(Type type)
        {
            return getters.GetOrAdd(type, t => FieldsOf(t).Select(field =>
            {
                ParameterExpression obj = Expression.Parameter(typeof(object), "obj");
                Expression read = Expression.Field(Expression.Convert(obj, field.DeclaringType), field);
                return Expression.Lambda<Func<object, object>>(Expression.Convert(read, typeof(object)), obj).Compile();
            }).ToArray());
        }

        private static MethodInfo AddMethod(Type collectionType)
        {
            Type itemType = collectionType.GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>))
                .Select(i => i.GetGenericArguments()[0]).FirstOrDefault() ?? typeof(object);
            return collectionType.GetMethod("Add", new[] { itemType });
        }

        private static bool ComputeWalked(Type type)
        {
            if (type.IsValueType || type == typeof(string) || typeof(Delegate).IsAssignableFrom(type)
                || typeof(Type).IsAssignableFrom(type))
            {
                return false;
            }
            if (type.IsArray)
            {
                return true;
            }
            if (IsStandIn(type))
            {
                string space = type.Namespace ?? string.Empty;
                bool outside = space.StartsWith("Autodesk.Revit.UI") || space.StartsWith("Autodesk.Revit.ApplicationServices")
                    || space == "Autodesk.Revit.Creation" || space == "Autodesk.Windows" || space.StartsWith("UIFramework")
                    || type == typeof(Transaction) || type == typeof(SubTransaction) || type == typeof(TransactionGroup);
                bool leaf = typeof(GeometryObject).IsAssignableFrom(type) || type == typeof(XYZ) || type == typeof(UV)
                    || type == typeof(ElementId) || type == typeof(Transform) || type == typeof(Plane) || type == typeof(Outline)
                    || type == typeof(Color) || type == typeof(Reference) || type == typeof(LinkElementId)
                    || typeof(Definition).IsAssignableFrom(type)
                    || type == typeof(FailureDefinitionId) || type == typeof(ExtensibleStorage.Schema)
                    || type == typeof(ExtensibleStorage.Field);
                return !outside && !leaf;
            }
            if (typeof(IDictionary).IsAssignableFrom(type))
            {
                return type.GetConstructor(Type.EmptyTypes) != null;
            }
            return typeof(IEnumerable).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null
                && type.GetMethod("Clear", Type.EmptyTypes) != null && AddMethod(type) != null;
        }
    }
}
