using UnityEngine;
using Xunit;

public class PoolTests : TestBase
{
    [Fact]
    public void ARemovedSegmentIsReusedAndRemovingTwiceHandsItOutOnce()
    {
        Pool pool = null;
        Engine.Build(() =>
        {
            var segment = Engine.Asset("Segment", g => g.AddComponent<RoadSegment>());
            pool = new GameObject("Pool").AddComponent<Pool>();
            pool.prefabs = new PoolItem[] { segment.GetComponent<RoadSegment>() };
        });
        pool.Init();

        var first = pool.GetItem<RoadSegment>(0);
        Assert.True(first.gameObject.activeSelf);
        first.Remove();
        first.Remove();
        Assert.False(first.gameObject.activeSelf);

        Assert.Same(first, pool.GetItem<RoadSegment>(0));
        Assert.NotSame(first, pool.GetItem<RoadSegment>(0));
    }

    [Fact]
    public void AChestTakenAgainAfterAResetWearsOneCopyOfItsEffect()
    {
        Pool pool = null;
        Engine.Build(() =>
        {
            var chest = Engine.Asset("Chest", g => g.AddComponent<DWLoot>().particleObject = new GameObject("Effect"));
            chest.GetComponent<DWLoot>().particleObject.transform.parent = chest.transform;
            pool = new GameObject("Pool").AddComponent<Pool>();
            pool.prefabs = new PoolItem[] { chest.GetComponent<PoolItem>() };
        });
        pool.Init();

        var loot = pool.GetItem<DWLoot>(0);
        DWLoot.OnReset();
        Assert.Same(loot, pool.GetItem<DWLoot>(0));
        Engine.Step();
        Assert.Equal(2, loot.transform.childCount);
    }
}
