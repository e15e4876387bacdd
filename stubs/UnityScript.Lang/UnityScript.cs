// Stand-in for the UnityScript runtime (UnityScript.Lang.dll): the JavaScript-like Array,
// UnityRuntimeServices (enumerators that write the loop variable back) and UnityBuiltins.parseInt.
using System;
using System.Collections;

namespace UnityScript.Lang
{
    /// <summary>
    /// Only five ease names get their own curve here; any other name, such as easeInOutSine, falls
    /// back to smoothstep, while iTween computes a distinct curve for each of its ease types.
    /// </summary>
    [Serializable]
    public class Array : CollectionBase
    {
        public Array() { }
        public Array(params object[] items) { foreach (var i in items) InnerList.Add(i); }
        public Array(IEnumerable items) { foreach (var i in items) InnerList.Add(i); }

        public static implicit operator Array(System.Array a) => new Array((IEnumerable)a);

        public int length
        {
            get => Count;
            set { while (Count > value) InnerList.RemoveAt(Count - 1); while (Count < value) InnerList.Add(null); }
        }

        public object this[int index]
        {
            get => index >= 0 && index < Count ? InnerList[index] : null;
            set { if (index >= Count) length = index + 1; InnerList[index] = value; }
        }

        public void Add(object value) => InnerList.Add(value);
        public int Push(object value) { InnerList.Add(value); return Count; }
        public object Pop() { if (Count == 0) return null; var v = InnerList[Count - 1]; InnerList.RemoveAt(Count - 1); return v; }
        public object Shift() { if (Count == 0) return null; var v = InnerList[0]; InnerList.RemoveAt(0); return v; }
        public int Unshift(object value) { InnerList.Insert(0, value); return Count; }
        public void Remove(object value) { InnerList.Remove(value); }
        public new void RemoveAt(int index) => InnerList.RemoveAt(index);
        public void Sort() => InnerList.Sort();
        public Array Concat(Array other) { var r = new Array((IEnumerable)InnerList); foreach (var i in other) r.Add(i); return r; }
        public string Join(string separator)
        {
            var parts = new string[Count];
            for (int i = 0; i < Count; i++) parts[i] = InnerList[i]?.ToString() ?? "";
            return string.Join(separator, parts);
        }
        public override string ToString() => Join(",");
    }

    public static class UnityRuntimeServices
    {
        class ListUpdateableEnumerator : IEnumerator
        {
            readonly IList list; int index = -1;
            public ListUpdateableEnumerator(IList l) { list = l; }
            public object Current => list[index];
            public bool MoveNext() => ++index < list.Count;
            public void Reset() => index = -1;
            public void Update(object value) => list[index] = value;
        }

        public static IEnumerator GetEnumerator(object obj)
        {
            if (obj is IList list) return new ListUpdateableEnumerator(list);
            if (obj is IEnumerable e) return e.GetEnumerator();
            throw new ArgumentException("cannot iterate over " + obj);
        }

        public static void Update(IEnumerator e, object newValue)
        {
            if (e is ListUpdateableEnumerator l) l.Update(newValue);
        }
    }

    public static class UnityBuiltins
    {
        public static int parseInt(float value) => (int)value;
        public static int parseInt(double value) => (int)value;
        public static int parseInt(int value) => value;
        public static int parseInt(string value) => int.Parse(value);
    }
}
