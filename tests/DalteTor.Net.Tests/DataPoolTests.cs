/*
 * Tests the pinning rule of a two-entry DataPool. Publish checks out a free entry, fills its key
 * and value, and checks it back in. Hold pins an entry by key, and CheckOutFreeEntryForUpdate must
 * skip a pinned entry.
 */
using DalteTor.Net.BaseTypes;
using Xunit;

namespace DalteTor.Net.Tests
{
    public class DataPoolTests
    {
        private static void Publish(DataPool<int, string> pool, int key)
        {
            var entry = pool.CheckOutFreeEntryForUpdate();
            entry.Key = key;
            entry.Value = "frame " + key;
            pool.CheckInEntryForUpdate(entry);
        }

        [Fact]
        public void AnEntryHeldByAnOpenFrameIsNotHandedOutForUpdate()
        {
            var pool = new DataPool<int, string>(2);
            Publish(pool, 1);
            Publish(pool, 2);
            Assert.Equal(2, pool.Latest.Key);

            var held = pool.Hold(1);
            var updated = pool.CheckOutFreeEntryForUpdate();

            // With key 1 held, the entry for key 2 is the only one left to hand out.
            Assert.Equal(2, updated.Key);
            // While an entry is checked out for update, it cannot be held.
            Assert.Null(pool.Hold(2));
            Assert.Equal("frame 1", pool.Hold(1).Value);

            updated.Key = 3;
            pool.CheckInEntryForUpdate(updated);
            pool.Release(held);
            // A second Release of the same handle must not throw.
            pool.Release(held);
            Publish(pool, 4);
            // Once released, the key 1 entry is reused by Publish, so key 1 can no longer be held.
            Assert.Null(pool.Hold(1));
            Assert.Equal(4, pool.Latest.Key);
        }
    }
}
