using UnityEngine;

namespace com.SoltaRix.game
{
    /// <summary>
    /// A pool of items kept under keys: an item is created, or an inactive one reused, and
    /// recycled when done.
    /// </summary>
    public interface IRendatraObjectPool<K, T> where T : UnityEngine.Object
    {
        T CreateItem(K key, T itemPrefab, Vector3 position, Quaternion rotation);

        void RecycleItem(T item);

        void RecycleAllItems();
    }
}
