/*
 * Stores values under a pair of keys, as an outer dictionary whose values are inner dictionaries
 * keyed by the second key.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            // Reading a missing key adds an empty inner dictionary, so this getter never returns
            // null.
            if (!base.ContainsKey(key))
                base.Add(key, new Dictionary<T2, T3>());

            Dictionary<T2, T3> value;
            base.TryGetValue(key, out value);
            return value;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> value;
        base.TryGetValue(key1, out value);
        return value == null ? false : value.ContainsKey(key2);
    }
}
