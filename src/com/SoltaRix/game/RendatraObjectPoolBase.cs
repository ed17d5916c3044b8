/*
 * Holds the key-to-list cache shared by the pool subclasses, where each list keeps every item
 * created under that key, in use or not. Subclasses decide how items are created, found free,
 * recycled and destroyed, and this base adds the list bookkeeping and the bulk operations that
 * loop over all keys.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.SoltaRix.game
{
    public abstract class RendatraObjectPoolBase<K, T> : IRendatraObjectPool<K, T> where T : UnityEngine.Object
    {
        protected Dictionary<K, List<T>> m_ItemCache;

        public RendatraObjectPoolBase()
        {
            m_ItemCache = new Dictionary<K, List<T>>();
        }

        public abstract T CreateItem(K key, T itemPrefab, Vector3 position, Quaternion rotation);

        public abstract T CreateItem(K key, T itemPrefab, Transform parent, Vector3 localPosition, Quaternion localRotation);

        public virtual T CreateItem(K key, T itemPrefab, Transform parent, Vector3 localPosition)
        {
            return CreateItem(key, itemPrefab, parent, localPosition, Quaternion.identity);
        }


        public virtual void AddItem(K key, T component)
        {
            // Lists are created on first use, and the same item added twice is stored twice.
            if (!m_ItemCache.ContainsKey(key))
            {
                m_ItemCache.Add(key, new List<T>());
            }

            m_ItemCache[key].Add(component);
        }

        public abstract T FindUsableItem(K key);

        public abstract void RecycleItem(T item);

        public virtual void RecycleAllItems()
        {
            // RecycleItems is called while the dictionary is being enumerated, so overrides must
            // not add or remove keys or the loop throws.
            foreach (KeyValuePair<K, List<T>> item in m_ItemCache)
            {
                RecycleItems(item.Key);
            }
        }

        public abstract void RecycleItems(K key);

        public virtual void ClearItem(K key)
        {
            if (m_ItemCache == null || m_ItemCache.ContainsKey(key) == false)
            {
                return;
            }

            // DestroyItems only empties the list, so the key is removed here afterwards.
            DestroyItems(key);
            m_ItemCache.Remove(key);
        }

        public abstract void DestroyItems(K key);

        public virtual void ClearItemCache()
        {
            if (m_ItemCache == null)
            {
                return;
            }

            foreach (KeyValuePair<K, List<T>> item in m_ItemCache)
            {
                DestroyItems(item.Key);
            }

            m_ItemCache.Clear();
        }

        public virtual void ClearPool()
        {
            ClearItemCache();
        }
    }
}
