/*
 * Base for admin commands and responses. Every property value is kept in one string-keyed
 * dictionary, which the streamers serialize and CopyParametersTo replays onto another event.
 * TypeId is whatever the constructor received.
 */
using System.Collections.Generic;
using System.Linq;

namespace BrireTo.Users.Admin
{
    public class AdminEvent : Event
    {
        private readonly byte typeId;
        protected AdminEvent(byte typeId)
        {
            this.typeId = typeId;
            Parameters = new Dictionary<string, object>();
        }

        public override byte TypeId => typeId;
        internal IDictionary<string, object> Parameters { get; private set; }

        protected void CopyParametersTo(AdminEvent destination)
        {
            foreach (var p in Parameters)
                destination.SetValue(p.Key, p.Value);
                
        }

        protected T GetValue<T>(string key)
        {
            // A missing key yields default(T); a present one is cast exactly, so the stored boxed
            // type must match T.
            if (!Parameters.TryGetValue(key, out object val))
                return default(T);
            return (T)val;
        }

        protected T[] GetValues<T>(string key)
        {
            // Arrays rely on the count stored under the bare key; with no count the result is
            // null, and a missing element reads as default(T).
            var length = GetValue<int?>(key);
            if (length != null)
            {
                var val = new T[length.Value];
                for (int i = 0; i < length; i++)
                    val[i] = GetValue<T>(GetIndexedKey(key, i));
                return val;
            }
            return null;
        }

        protected void SetValue(string key, object value)
        {
            Parameters[key] = value;
        }

        protected void SetValues(string key, object[] values)
        {
            // Drops every key that begins with key, the old count and elements included, so a
            // shorter new array leaves no stale entries; any other parameter whose name starts
            // with the same text is dropped too.
            string[] keysToDelete = Parameters.Keys
                .Where(p => p.StartsWith(key))
                .ToArray();
            System.Array.ForEach(keysToDelete, p => Parameters.Remove(p));
            if (values != null)
            {
                SetValue(key, values.Length);
                for (int i = 0; i < values.Length; i++)
                    SetValue(GetIndexedKey(key, i), values[i]);
            }
        }

        private string GetIndexedKey(string key, int index)
        {
            return $"{key}:{index}";
        }

        public override string ToString()
        {
            return $"{GetType().Name} {string.Join(" ", Parameters.Select(p => $"{p.Key}={p.Value}"))}";
        }
    }
}
