// Stand-in for the script runtime's UnityScript.Lang: the dynamic Array that compiled scripts
// use, written from their callers in src/.
using System;
using System.Collections;
using System.Collections.Generic;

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
}
