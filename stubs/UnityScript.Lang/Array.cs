// Stand-in for the script runtime's UnityScript.Lang: the dynamic Array and the
// UnityRuntimeServices helpers that compiled scripts call, written from their callers in src/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityScript.Lang
{
    public class Array : IEnumerable
    {
        readonly List<object> items = new List<object>();

        public Array()
        {
        }

        public Array(int capacity)
        {
            for (int i = 0; i < capacity; i++)
                items.Add(null);
        }

        public static implicit operator Array(System.Array builtin)
        {
            Array array = new Array();
            foreach (object item in builtin)
                array.items.Add(item);
            return array;
        }

        public int length
        {
            get { return items.Count; }
        }

        public object this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public void push(object value)
        {
            items.Add(value);
        }

        public void Clear()
        {
            items.Clear();
        }

        // A built-in array of that element type; empty slots become the type's default.
        public System.Array ToBuiltin(Type type)
        {
            System.Array builtin = System.Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++)
                if (items[i] != null)
                    builtin.SetValue(items[i], i);
            return builtin;
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj)
        {
            return ((IEnumerable)obj).GetEnumerator();
        }

        // Writes an enumerated value back; none of the game's loops change what they enumerate.
        public static void Update(IEnumerator enumerator, object newValue)
        {
        }

        // A late-bound call of the method that fits the arguments.
        public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
        {
            foreach (MethodInfo m in target.GetType().GetMethods())
            {
                ParameterInfo[] ps = m.GetParameters();
                if (m.Name == name && ps.Length == args.Length && System.Array.TrueForAll(ps, p => args[p.Position] == null || p.ParameterType.IsInstanceOfType(args[p.Position])))
                    return m.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        // A static member of a type (such as an enum value), or a member of an object.
        public static object GetProperty(object target, string name)
        {
            Type type = target as Type ?? target.GetType();
            object instance = target is Type ? null : target;
            MemberInfo member = type.GetMember(name)[0];
            return member is FieldInfo f ? f.GetValue(instance) : ((PropertyInfo)member).GetValue(instance);
        }
    }
}
