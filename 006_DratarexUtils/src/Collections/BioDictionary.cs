/*
 * A two-way one-to-one map. keyValues and valueKeys hold the same pairs in opposite directions,
 * and every mutating method updates both, so each key has one value and each value has one key.
 * Lookups run either way, while enumeration, Count and CopyTo follow keyValues, and Values is the
 * key set of valueKeys. Add refuses a value already owned by another key, and AddValue refuses a
 * key already owned by another value. In both, the side being reassigned has its stale reverse
 * entry dropped first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dratarex.Utils.Collections
{
    public class BioDictionary<K,V>:IDictionary<K,V>
    {
        private IDictionary<K, V> keyValues= new Dictionary<K,V>();
        private IDictionary<V, K> valueKeys = new Dictionary<V, K>();
        public ICollection<K> Keys
        {
            get
            {
                return keyValues.Keys;
            }
        }

        public ICollection<V> Values
        {
            get
            {
                return valueKeys.Keys;
            }
        }

        public int Count
        {
            get
            {
                return keyValues.Count;
            }
        }

        public V this[K key]
        {
            get
            {
                return keyValues[key];
            }
            set
            {
                // Setting through the indexer goes through Add, so assigning a value already
                // paired with another key throws instead of overwriting.
                Add(key, value);
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }


        public K Key(V v)
        {
            return valueKeys[v];
        }

        public V Value(K k)
        {
            return keyValues[k];
        }

        public void Add(K key, V value)
        {
            // Re-adding an existing pair does nothing; the check is the linear Contains scan.
            if(Contains(new KeyValuePair<K,V>(key,value))){
                return;
            }
            if (!Values.Contains(value))
            {
                V old;
                // Reassigning a key drops the reverse entry for its old value. For example, {a→1}
                // followed by Add(a,2) leaves {a→2}, and 1 is no longer a value. A later Add(b,2)
                // then throws, naming [a,2].
                if (keyValues.TryGetValue(key, out old))
                {
                    valueKeys.Remove(old);
                }
                keyValues[key] = value;
                valueKeys[value] = key;

            }
            else
            {
                throw new ArgumentException(String.Format("[{0},{1}] is paired. [{2},{3}] can't be added.", valueKeys[value], value, key, value));
            }
        }

        public void AddValue(V value, K key)
        {
            //AddValue execute repeatly
            if (Contains(new KeyValuePair<K, V>(key, value)))
            {
                return;
            }

            // Mirror of Add. The exact pair was ruled out above, so a key found here belongs to a
            // different value, and the call throws.
            if (!Keys.Contains(key))
            {
                K old;
                // Reassigning a value drops its old key, so {a→1} followed by AddValue(1,b) leaves
                // {b→1}.
                if (valueKeys.TryGetValue(value, out old))
                {
                    keyValues.Remove(old);
                }
                keyValues[key] = value;
                valueKeys[value] = key;

            }
            else
            {
                throw new ArgumentException(String.Format("[{0},{1}] is paired. [{2},{3}] can't be added.", key, keyValues[key], key, value));
            }
        }

        public void Add(KeyValuePair<K, V> item)
        {
            Add(item.Key, item.Value);
        }

        public void AddValue(KeyValuePair<K, V> item)
        {
            AddValue(item.Value, item.Key);
        }

        public bool TryGetValue(K key, out V value)
        {
            return keyValues.TryGetValue(key, out value);
        }

        public bool TryGetKey(V value, out K key)
        {
            return valueKeys.TryGetValue(value, out key);
        }

        public bool Remove(KeyValuePair<K, V> item)
        {
            // Removes only when the exact key and value are paired; a key holding a different
            // value leaves both maps untouched.
            if (!Contains(item))
            {
                return false;
            }
            keyValues.Remove(item.Key);
            valueKeys.Remove(item.Value);
            return true;
        }

        public bool ContainsKey(K key)
        {
            return keyValues.ContainsKey(key);
        }

        public bool Remove(K key)
        {
            V value;
            if (keyValues.TryGetValue(key, out value))
            {
                keyValues.Remove(key);
                valueKeys.Remove(value);
                return true;
            }
            else
            {
               return  false;
            }
        }

        public bool ContainsValue(V value)
        {
            return valueKeys.ContainsKey(value);
        }

        public bool RemoveValue(V value)
        {
            K key;
            if (valueKeys.TryGetValue(value, out key))
            {
                keyValues.Remove(key);
                valueKeys.Remove(value);
                return true;
            }
            else
            {
                return false;
            }

        }

        public void Clear()
        {
            keyValues.Clear();
            valueKeys.Clear();
        }

        public bool Contains(KeyValuePair<K, V> item)
        {
            bool flag = false;
            // Scans every pair, so the cost grows with Count. KeyValuePair.Equals compares both
            // the key and the value.
            foreach (KeyValuePair<K, V> pair in keyValues)
            {
                if (pair.Equals(item))
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        public IEnumerator<KeyValuePair<K, V>> GetEnumerator()
        {
            return keyValues.GetEnumerator();
        }

        public void CopyTo(KeyValuePair<K, V>[] array, int arrayIndex)
        {
            (keyValues as System.Collections.ICollection).CopyTo(array, arrayIndex);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (keyValues as System.Collections.IEnumerable).GetEnumerator();
        }
    }
}
