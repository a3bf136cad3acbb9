/*
 * Maps each key to a list of values, and Add appends to that list, creating it on first use.
 * FetchAll removes and returns the whole list. FetchFirst removes and returns the oldest value and
 * deletes the key with its last value; for [a, b] it returns a, then b and removes the key. A
 * missing key is rethrown as KeyNotFoundException naming it.
 */
using System.Collections.Generic;

namespace DRARITEC.Generic
{
    public class MultiValueDictionary<Key, Value> : Dictionary<Key, List<Value>>
    {
        public void Add(Key key, Value value)
        {
            List<Value> list;
            if (!TryGetValue(key, out list))
            {
                list = new List<Value>();
                base.Add(key, list);
            }
            list.Add(value);
        }
        
        public IEnumerable<Value> FetchAll(Key key)
        {
            try
            {
                var items = base[key];
                Remove(key);
                return  items;
            }
            catch (KeyNotFoundException ex)
            {
                throw new KeyNotFoundException("The key '" + key + "' was not present");
            }
        }
        
        public Value FetchFirst(Key key)
        {
            try
            {
                var items = base[key];
                // A list left empty through the base dictionary makes this throw
                // ArgumentOutOfRangeException, which is not caught.
                var value = items[0];
                if (items.Count > 1)
                {
                    items.RemoveAt(0);
                }
                else
                {
                    Remove(key);
                }
                
                return value;
            }
            catch (KeyNotFoundException ex)
            {
                throw new KeyNotFoundException("The key '" + key + "' was not present");
            }
        }
    }
}
