using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EffectTests
{
    [Fact]
    public void AutoRotateTurnsItsObjectByRotationPerSecond()
    {
        Engine.Clear();
        CFX_AutoRotate rotate = new GameObject("Rotator").AddComponent<CFX_AutoRotate>();
        rotate.rotation = new Vector3(0, 90, 0);
        Engine.Run(1);
        Assert.Equal(90, rotate.transform.eulerAngles.y, 1);
    }
}
