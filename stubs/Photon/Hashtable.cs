// Stand-in for the networking library (Photon PUN): one local client, no server; the property table type (ExitGames.Client.Photon.Hashtable).
using System.Collections;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    // Dictionary whose indexer returns null for a missing key; foreach yields DictionaryEntry as the library's does.
    public class Hashtable : Dictionary<object, object>
    {
        public Hashtable() { }
        public Hashtable(int capacity) : base(capacity) { }
        public Hashtable(IDictionary<object, object> other) : base(other) { }

        public new object this[object key]
        {
            get { return key != null && TryGetValue(key, out object value) ? value : null; }
            set { base[key] = value; }
        }

        public new DictionaryEntryEnumerator GetEnumerator() { return new DictionaryEntryEnumerator(base.GetEnumerator()); }

        public object Clone() { return new Hashtable(this); }

        public override string ToString()
        {
            var parts = new List<string>();
            foreach (KeyValuePair<object, object> kv in (Dictionary<object, object>)this) parts.Add(kv.Key + "=" + kv.Value);
            return "{" + string.Join(", ", parts) + "}";
        }
    }

    public class DictionaryEntryEnumerator : IEnumerator<DictionaryEntry>
    {
        private Dictionary<object, object>.Enumerator inner;
        public DictionaryEntryEnumerator(Dictionary<object, object>.Enumerator inner) { this.inner = inner; }
        public DictionaryEntry Current { get { return new DictionaryEntry(inner.Current.Key, inner.Current.Value); } }
        object IEnumerator.Current { get { return Current; } }
        public object Key { get { return inner.Current.Key; } }
        public object Value { get { return inner.Current.Value; } }
        public bool MoveNext() { return inner.MoveNext(); }
        public void Reset() { ((IEnumerator)inner).Reset(); }
        public void Dispose() { inner.Dispose(); }
    }
}

namespace ExitGames.Client.Photon.StructWrapping
{
    // Stand-in only: keeps the namespace (imported by src) in existence; src uses none of its members.
    public static class StructWrappingNamespace { }
}
