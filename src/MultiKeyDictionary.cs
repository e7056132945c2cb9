/*
 * A two-level dictionary, keyed first by T1 and then by T2.
 */
using System.Collections.Generic;
using UnityEngine;

/*键值对字典嵌套*/
public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    /// <summary>
    /// Reading an absent outer key inserts and returns an empty inner dictionary, so d[a][b] = c
    /// works without setup.
    /// </summary>
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            if (base.ContainsKey(key) == false)
            {
                base.Add(key, new Dictionary<T2, T3>());
            }
            return base[key];
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> tmpDictionary;
        // A missing key1 leaves tmpDictionary null, so the answer is false and no entry is
        // created.
        base.TryGetValue(key1, out tmpDictionary);
        if (tmpDictionary == null)
        {
            return false;
        }

        return tmpDictionary.ContainsKey(key2);
    }
}
