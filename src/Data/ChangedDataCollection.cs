namespace MefBasic.Data
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// The ChangedDataCollection provides a simple data store keyed by type name or custom key.
    /// </summary>
    [Serializable]
    public class ChangedDataCollection
    {
        public ChangedDataCollection()
        {
            Items = new Dictionary<string, List<object>>();
        }

        /// <summary>
        /// Gets or sets the stored objects grouped by key.
        /// </summary>
        public Dictionary<string, List<Object>> Items { get; set; }

        #region Public methods
        /// <summary>
        /// Add a data to the specified datacollection using type itself as key value.
        /// </summary>
        /// <typeparam name="T">The data type.</typeparam>
        /// <param name="data">The data to be stored.</param>
        public void Add<T>(T data)
        {
            // The key is the full name of the static type T. Add<object>(s) for a string s is
            // stored under "System.Object", not "System.String".
            Add(data, typeof(T).ToString());
        }

        /// <summary>
        /// Duplicates, judged by Equals, are ignored, so each key holds a value at most once.
        /// </summary>
        public void Add(object data, string key)
        {
            var list = GetDataCollection(key);
            if (!list.Contains(data))
                list.Add(data);
        }

        /// <summary>
        /// A missing key is created with an empty list, so reads such as GetObjects, Contains and
        /// Remove also create the key. After that, ContainsKey returns true.
        /// </summary>
        private List<object> GetDataCollection(string key)
        {
            List<object> data;
            if (Items.ContainsKey(key))
            {
                data = Items[key];
            }
            else
            {
                data = new List<object>();
                Items.Add(key, data);
            }
            return data;
        }

        public T GetObject<T>()
        {
            // When nothing is stored and T is a value type, the cast of null throws.
            // GetObject<T>(string) returns default(T) instead.
            return (T)GetObject(typeof(T).ToString());
        }

        /// <summary>
        /// Get all of the objects belonging to the specified type.
        /// </summary>
        /// <typeparam name="T">The data type.</typeparam>
        /// <returns>The requested object.</returns>
        public T[] GetObjects<T>()
        {
            var key = typeof (T).ToString();
            return GetObjects<T>(key);
        }

        public T[] GetObjects<T>(string key)
        {
            var objs = GetDataCollection(key).ToArray();
            var list = new List<T>();
            foreach (var o in objs)
            {
                // Every item under the key is cast to T, and an item of another type throws
                // InvalidCastException.
                list.Add((T)o);
            }
            return list.ToArray();
        }

        /// <summary>
        /// Get all of the objects belonging to the specified type, regardless of indexing data type.
        /// </summary>
        /// <typeparam name="T">The data type.</typeparam>
        /// <returns>The requested object.</returns>
        public T[] OfType<T>()
        {
            var list = new List<T>();
            foreach (var it in Items.Values)
	        {
                // This scans every key, so an object stored under two keys appears twice in the
                // result.
                list.AddRange(it.OfType<T>());
	        }
            return list.ToArray();
        }

        /// <summary>
        /// Get the single object stored under the specified key.
        /// </summary>
        /// <param name="key">The key of the stored object.</param>
        /// <returns>The requested object.</returns>
        public object GetObject(string key)
        {
            // Returns null when the key is empty, and throws InvalidOperationException when it
            // holds more than one item.
            return GetDataCollection(key).SingleOrDefault();
        }

        /// <summary>
        /// Add a range of data (as IEnumerable type) to the associated datastorage.
        /// </summary>
        /// <typeparam name="T">The specified data type.</typeparam>
        /// <param name="list">The associated list containing the data.</param>
        public void AddRange<T>(IEnumerable list)
        {
            // Each element is cast to T and stored under T's key. An element of another type
            // throws InvalidCastException.
            foreach (T i in list)
            {
                Add(i);
            }
        }

        /// <summary>
        /// Remove a specified data from the associated datastorage.
        /// </summary>
        /// <typeparam name="T">The specified data type.</typeparam>
        /// <param name="data">The associated data to be removed.</param>
        public void Remove<T>(T data)
        {
            // Only the first equal item is removed, and only under T's own key.
            GetDataCollection(typeof(T).ToString()).Remove(data);
        }

        /// <summary>
        /// Remove all data from the associated datastorage.
        /// </summary>
        public void Clear()
        {
            // Keys are removed as well, so ContainsKey returns false afterwards.
            Items.Clear();
        }

        /// <summary>
        /// Tells whether the current datastorage contains the specified objec.
        /// </summary>
        /// <typeparam name="T">The associated data type.</typeparam>
        /// <param name="data">The target data.</param>
        /// <returns>If contains returns true otherwise returns false.</returns>
        public bool Contains<T>(T data)
        {
            return GetDataCollection(typeof(T).ToString()).Contains(data);
        }

        /// <summary>
        /// Get the single object stored under the specified key as the specified type.
        /// </summary>
        /// <typeparam name="T">The associated data type.</typeparam>
        /// <param name="key">The key of the stored object.</param>
        /// <returns>The requested object, or the default value if none is stored.</returns>
        public T GetObject<T>(string key)
        {
            var obj = GetObject(key);
            // A missing key, an empty list and a stored null all yield default(T).
            if (obj != null)
                return (T)obj;
            return default(T);
        }

        public bool ContainsKey<T>()
        {
            return ContainsKey(typeof (T).ToString());
        }

        public bool ContainsKey(string key)
        {
            return Items.ContainsKey(key);
        }

        public bool Contains<T>()
        {
            // True only if at least one item exists. ContainsKey<T> is also true for a key whose
            // list is empty.
            return GetDataCollection(typeof (T).ToString()).Count > 0;
        }

        public void Remove<T>()
        {
            // The list is emptied, but the key stays, so ContainsKey<T> remains true.
            GetDataCollection(typeof (T).ToString()).Clear();
        } 
        #endregion
    }
}
