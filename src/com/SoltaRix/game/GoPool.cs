/*
 * Pools GameObjects by key in the shared cache, where any inactive object is free for reuse. Each
 * CreateItem variant takes a free object from FindUsableItem and repositions it, or instantiates
 * the prefab and records it with AddItem, and activates it last. Recycling cancels LeanTween
 * tweens and deactivates without dropping the object, while DestroyItems destroys a key's objects
 * and clears its list.
 */
namespace com.SoltaRix.game
{
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public class GoPool<K> : RendatraObjectPoolBase<K, GameObject>
	{
		//由于实例其他类时往往使用prefab，所以一旦销毁这里重置位置和角度
		public override GameObject CreateItem(K key, GameObject itemPrefab, Vector3 position, Quaternion rotation)
		{
			GameObject go = FindUsableItem(key);
			if (go != null)
			{
				go.transform.SetTrans(position, rotation, Vector3.one);
			}

			else
			{
				go = GameObject.Instantiate(itemPrefab, position, rotation);
				AddItem(key, go);
			}

			go.SetActive(true);

			return go;
		}

		/// <summary>
		/// Replaces the base overload that routes to the local-space version: a new object is
		/// placed at position before SetParent, which keeps world position, so position acts as
		/// world space here, with identity rotation.
		/// </summary>
		public override GameObject CreateItem(K key, GameObject itemPrefab, Transform parent, Vector3 position)
		{
			GameObject go = FindUsableItem(key);
			if (go != null)
			{
				go.transform.SetParent(parent);
				go.transform.SetTrans(position, Quaternion.identity, Vector3.one);
			}
			else
			{
				go = GameObject.Instantiate(itemPrefab, position, Quaternion.identity);
				go.transform.SetParent(parent);

				AddItem(key, go);
			}

			go.SetActive(true);

			return go;
		}

		public override GameObject CreateItem(K key, GameObject itemPrefab, Transform parent, Vector3 localPosition, Quaternion localRotation)
		{
			GameObject go = FindUsableItem(key);
			if (go != null)
			{
				go.transform.SetLocalTrans(parent, localPosition, localRotation, Vector3.one);
			}
			else
			{
				go = GameObject.Instantiate(itemPrefab, parent);
				go.transform.SetLocalTrans(localPosition, localRotation, Vector3.one);
				AddItem(key, go);
			}

			go.SetActive(true);

			return go;
		}

		public GameObject CreateItem(K key, GameObject itemPrefab, System.Action<GameObject> initCallback)
		{
			GameObject go = FindUsableItem(key);
			if (go == null)
			{
				go = GameObject.Instantiate(itemPrefab);
				AddItem(key, go);
			}

			// On a reused object the callback runs while it is still inactive, before SetActive,
			// and this overload resets no position or rotation.
			if (initCallback != null)
			{
				initCallback(go);
			}

			go.SetActive(true);
			return go;
		}

		public override GameObject FindUsableItem(K key)
		{
			if (m_ItemCache.ContainsKey(key))
			{
				foreach (var go in m_ItemCache[key])
				{
					if (!go.activeSelf)
					{
						return go;
					}
				}
			}

			return null;
		}

		public override void RecycleItem(GameObject item)
		{
			// Stops tweens still running on the object so they do not keep driving it once it is
			// reused.
			if(LeanTween.isTweening(item))
			{
				LeanTween.cancel(item);
			}

			item.SetActive(false);
		}

		public override void RecycleItems(K key)
		{
			if (m_ItemCache.ContainsKey(key))
			{
				var count = m_ItemCache[key].Count;
				for (int i = 0; i < count; i++)
				{
					m_ItemCache[key][i].SetActive(false);
				}
			}
		}

		public override void DestroyItems(K key)
		{
			List<GameObject> items;
			if (m_ItemCache.TryGetValue(key, out items))
			{
				if (items != null)
				{
					for (int i = 0; i < items.Count; i++)
					{
						GameObject.DestroyImmediate(items[i]);
					}
				}

				m_ItemCache[key].Clear();
			}
		}
	}

}
