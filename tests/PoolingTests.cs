/*
 * Exercises the generic object pool. A spawned object is placed and activated, recycling
 * deactivates it, and it is handed out again. An exhausted pool grows by one, and release destroys
 * everything it made. RecycleSelf recycles after its delay, and its timer is dropped once the
 * object is recycled early. PlayerTests checks that Player raises the shared static change event.
 */
using DorbeLix.Data.Local;
using DorbeLix.GenericPooling;
using UnityEngine;
using Xunit;

public class PoolingTests : GameTest
{
    [Fact]
    public void PoolReusesARecycledObject()
    {
        var pool = new PoolingObject(new GameObject("Bullet"), 1);
        pool.CreatePool();
        GameObject bullet = pool.Spawn(new Vector3(1f, 2f, 3f));
        Assert.True(bullet.activeSelf);
        Assert.Equal(new Vector3(1f, 2f, 3f), bullet.transform.position);
        bullet.Recycle();
        Assert.False(bullet.activeSelf);
        Assert.Same(bullet, pool.Spawn());
    }

    [Fact]
    public void ExhaustedPoolGrowsByOneAndReleaseDestroysAll()
    {
        var pool = new PoolingObject(new GameObject("Shell"), 1);
        // Spawn returns null until CreatePool has run. With a size of 1, the second Spawn grows
        // the pool and reports the new size of 2.
        Assert.Null(pool.Spawn());
        pool.CreatePool();
        GameObject first = pool.Spawn(), second = pool.Spawn();
        Assert.NotSame(first, second);
        Assert.Contains("PoolSize=2", Run());
        pool.ReleasePool();
        // After ReleasePool, both objects are expected to compare equal to null as destroyed
        // objects, and the pool hands out nothing.
        Assert.True(first == null && second == null);
        Assert.Null(pool.Spawn());
    }

    [Fact]
    public void RecycleSelfRecyclesAfterItsDelayButNotAgainOnceRecycledEarly()
    {
        var prefab = new GameObject("Spark");
        prefab.SetActive(false);
        prefab.AddComponent<RecycleSelf>().recycleDelay = 1f;
        prefab.CreatePool(1);
        GameObject spark = prefab.Spawn(Vector3.zero);
        Run("wait 0.5");
        Assert.True(spark.activeSelf);
        Run("wait 0.6");
        Assert.False(spark.activeSelf);

        // With a pool of one, the recycled spark is the one spawned again. It is recycled early at
        // 0.5 s and respawned. Reaching 1.1 s must not trigger the first timer on the new spawn.
        Assert.Same(spark, prefab.Spawn(Vector3.zero));
        Run("wait 0.5");
        spark.Recycle();
        prefab.Spawn(Vector3.zero);
        Run("wait 0.6");
        Assert.True(spark.activeSelf);
    }
}

public class PlayerTests
{
    [Fact]
    public void SetMenuSoundsRaisesTheSharedChangeEvent()
    {
        int raised = 0;
        // The event is static, so the handler is removed before the asserts to leave other tests
        // unaffected. Two identical calls raise it twice, so repeats are not filtered.
        NotifyPropertyChanged.PropertyChangedEvent count = () => raised++;
        NotifyPropertyChanged.OnPropertyChanged += count;
        var player = new Player();
        player.SetMenuSounds(true);
        player.SetMenuSounds(true);
        NotifyPropertyChanged.OnPropertyChanged -= count;
        Assert.True(player.appSoundFx);
        Assert.Equal(2, raised);
    }
}
