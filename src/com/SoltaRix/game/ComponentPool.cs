/*
 * Keeps reusable Unity components in the base class's per-key cache, where an item whose
 * GameObject is inactive counts as free. CreateItem takes a free item from FindUsableItem and
 * repositions and activates it, or instantiates the prefab and registers it with AddItem.
 * RecycleItem and RecycleItems only deactivate, so items stay cached for reuse, while DestroyItems
 * destroys a key's items and empties its list.
 */
namespace com.SoltaRix.game
{
	using System.Collections.Generic;
	using UnityEngine;

	public class ComponentPool<K, T> : RendatraObjectPoolBase<K, T> where T : Component
	{
		//由于实例其他类时往往使用prefab，所以一旦销毁这里重置位置和角度
		public override T CreateItem(K key, T itemPrefab, Vector3 position, Quaternion rotation)
		{
			T item = FindUsableItem(key);
			if (item != null)
			{
				item.transform.SetTrans(position, rotation, Vector3.one);
				item.gameObject.SetActive(true);
			}
			else
			{
				item = GameObject.Instantiate(itemPrefab, position, rotation);
				// The clone copies the prefab's active state, so an inactive prefab would
				// otherwise come back inactive and be handed out again as free.
				item.gameObject.SetActive(true);
				AddItem(key, item);
			}

			return item;
		}

		public override T CreateItem(K key, T itemPrefab, Transform parent, Vector3 localPosition, Quaternion localRotation)
		{
			T item = FindUsableItem(key);
			if (item != null)
			{
				item.transform.SetLocalTrans(parent, localPosition, localRotation, Vector3.one);
				item.gameObject.SetActive(true);
			}
			else
			{
				item = GameObject.Instantiate(itemPrefab, parent);
				item.transform.SetLocalTrans(localPosition, localRotation, Vector3.one);
				item.gameObject.SetActive(true);
				AddItem(key, item);
			}

			return item;
		}

		public override T FindUsableItem(K key)
		{
			if (m_ItemCache.ContainsKey(key))
			{
				foreach (var item in m_ItemCache[key])
				{
					// activeSelf ignores parents, so an item that is active itself under an
					// inactive parent still counts as in use.
					if (!item.gameObject.activeSelf)
					{
						return item;
					}
				}
			}

			return null;
		}

		public override void RecycleItem(T item)
		{
			if (item != null)
			{
				item.gameObject.SetActive(false);
			}
		}

		public override void RecycleItems(K key)
		{
			if (m_ItemCache.ContainsKey(key))
			{
				var count = m_ItemCache[key].Count;
				for (int i = 0; i < count; i++)
				{
					m_ItemCache[key][i].gameObject.SetActive(false);
				}
			}
		}

		public override void DestroyItems(K key)
		{
			List<T> items;
			if (m_ItemCache.TryGetValue(key, out items))
			{
				if (items != null)
				{
					for (int i = 0; i < items.Count; i++)
					{
						GameObject.DestroyImmediate(items[i].gameObject);
					}
				}

				m_ItemCache[key].Clear();
			}
		}
	}
}
