/*
 * Tests two pools keyed by int, one handing out GameObjects and one handing out a component on
 * them, each run on a clean scene from SceneTest. CreateItem yields an active copy of an inactive
 * prefab at the given pose. Recycling deactivates an item so a later CreateItem with the same key
 * returns it again. Clearing destroys the cached objects.
 */
using com.SoltaRix.game;
using com.SoltaRix.gang;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PoolTests : SceneTest
    {
        private static GameObject Prefab()
        {
            var prefab = new GameObject("tile");
            // Left inactive so the asserts show that the pool itself activates each copy it hands
            // out.
            prefab.SetActive(false);
            prefab.AddComponent<Star>();
            return prefab;
        }

        [Fact]
        public void GoPoolCreatesReusesRecyclesAndDestroys()
        {
            var pool = new GoPool<int>();
            GameObject prefab = Prefab();
            GameObject first = pool.CreateItem(1, prefab, new Vector3(1, 2, 0), Quaternion.identity);
            Assert.NotSame(prefab, first);
            Assert.True(first.activeSelf);
            Assert.Equal(2, first.transform.position.y);

            // First is still in use, so a second request for key 1 must build a new object.
            Assert.NotSame(first, pool.CreateItem(1, prefab, Vector3.zero, Quaternion.identity));
            pool.RecycleItem(first);
            Assert.False(first.activeSelf);
            Assert.Same(first, pool.FindUsableItem(1));
            // Nothing was ever recycled under key 2, so the lookup finds no item.
            Assert.Null(pool.FindUsableItem(2));
            Assert.Same(first, pool.CreateItem(1, prefab, new Vector3(5, 0, 0), Quaternion.identity));
            Assert.Equal(5, first.transform.position.x);

            var parent = new GameObject("parent").transform;
            parent.position = new Vector3(10, 0, 0);
            GameObject child = pool.CreateItem(2, prefab, parent, new Vector3(1, 0, 0), Quaternion.identity);
            Assert.Same(parent, child.transform.parent);
            // With a parent, the given position is local: parent x 10 plus offset 1 gives world x
            // 11.
            Assert.Equal(11, child.transform.position.x);

            pool.RecycleAllItems();
            Assert.False(first.activeSelf);
            Assert.False(child.activeSelf);
            pool.ClearItemCache();
            // Unity's overloaded == reports a destroyed object as null even though the reference
            // remains.
            Assert.True(first == null);
            Assert.Null(pool.FindUsableItem(1));
        }

        [Fact]
        public void ComponentPoolCreatesReusesRecyclesAndDestroys()
        {
            var pool = new ComponentPool<int, Star>();
            Star prefab = Prefab().GetComponent<Star>();
            Star first = pool.CreateItem(1, prefab, Vector3.zero, Quaternion.identity);
            Assert.NotSame(prefab, first);
            Assert.True(first.gameObject.activeSelf);
            // Scaled up so that the reuse below can show the scale being reset.
            first.transform.localScale = new Vector3(2, 2, 2);

            pool.RecycleItem(first);
            Assert.False(first.gameObject.activeSelf);
            // A reused item gets the new pose and a unit scale.
            Assert.Same(first, pool.CreateItem(1, prefab, new Vector3(0, 3, 0), Quaternion.identity));
            Assert.Equal(3, first.transform.position.y);
            Assert.Equal(1, first.transform.localScale.x);

            pool.RecycleItems(1);
            Assert.False(first.gameObject.activeSelf);
            // Destroys only key 1's items, so the next CreateItem must build a fresh copy.
            pool.ClearItem(1);
            Assert.True(first == null);
            Assert.NotSame(first, pool.CreateItem(1, prefab, Vector3.zero, Quaternion.identity));
        }
    }
}
