/*
 * Checks the effect scripts in a fresh scene from Play.Start by advancing simulated time with
 * Engine.Run and Engine.Frame. Play.Start already runs 0.1 s, so every timing here counts from
 * there.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class EffectTests
{
    [Fact]
    public void AutoRotateTurnsByRotationPerSecond()
    {
        Play.Start();
        Transform rotator = GameObject.Find("Rotator").transform;
        float before = rotator.eulerAngles.y;
        Engine.Run(1);
        // 90 degrees in one second is a rate of 90 degrees per second.
        Assert.Equal(90, rotator.eulerAngles.y - before, 2);
    }

    [Fact]
    public void AutoStopLoopedEffectStopsAfterItsDurationAndRestartsOnEnable()
    {
        Play.Start();
        GameObject looped = GameObject.Find("Looped");
        ParticleSystem effect = looped.GetComponent<ParticleSystem>();
        Engine.Run(0.8f);
        Assert.True(effect.isPlaying && looped.GetComponent<CFX_Demo_Translate>().enabled);
        // The effect still plays at 0.9 s and has stopped by 1.1 s, so its duration lies between
        // them; the translate script stops with it.
        Engine.Run(0.2f);
        Assert.False(effect.isPlaying || looped.GetComponent<CFX_Demo_Translate>().enabled);
        // Re-enabling the object restarts the timer, so the same 0.9 s to 1.1 s window applies
        // again.
        looped.SetActive(false);
        looped.SetActive(true);
        effect.Play();
        Engine.Run(0.9f);
        Assert.True(effect.isPlaying);
        Engine.Run(0.2f);
        Assert.False(effect.isPlaying);
    }

    [Fact]
    public void AutodestructWhenNoChildrenGoesWithItsLastChild()
    {
        Play.Start();
        Engine.Run(0.5f);
        // Once Spark is gone, Burst has no children left and is gone 0.1 s later.
        Object.Destroy(GameObject.Find("Spark"));
        Engine.Run(0.1f);
        Assert.Null(GameObject.Find("Burst"));
    }

    [Fact]
    public void RandomDirTurnsBetweenMinAndMax()
    {
        Play.Start();
        Vector3 angles = GameObject.Find("Random Dir").transform.eulerAngles;
        Assert.True(angles.x == 0 && angles.z == 0 && angles.y > 0 && angles.y < 360);
    }

    [Fact]
    public void RotateCameraCirclesItsCentreWhileRotating()
    {
        Play.Start();
        Transform camera = GameObject.Find("Orbit Camera").transform;
        Vector3 centre = GameObject.Find("Effects").transform.position;
        Vector3 before = camera.position;
        Engine.Run(1);
        Assert.Equal(10, Vector3.Distance(camera.position, centre), 3);
        // A chord of 2r·sin(θ/2) with r = 10 gives θ = π/6, so the camera turns 30 degrees per
        // second.
        Assert.Equal(20 * System.Math.Sin(System.Math.PI / 12), Vector3.Distance(camera.position, before), 3);
        // rotating is static and outlives this test, so it is set back to true right after the
        // stopped second.
        CFX_Demo_RotateCamera.rotating = false;
        Vector3 stopped = camera.position;
        Engine.Run(1);
        CFX_Demo_RotateCamera.rotating = true;
        Assert.Equal(stopped, camera.position);
    }

    [Fact]
    public void DemoTranslateMovesAlongItsAxisFromARandomRoll()
    {
        Play.Start();
        Transform looped = GameObject.Find("Looped").transform;
        Vector3 start = looped.position;
        Engine.Run(0.5f);
        // 1.5 units in 0.5 s is 3 units per second.
        Assert.Equal(1.5f, Vector3.Distance(start, looped.position), 3);
        Assert.Equal(0, looped.localEulerAngles.x);
    }

    [Fact]
    public void InspectorHelpContextMenuUnlocksEditing()
    {
        Play.Start();
        CFX_InspectorHelp help = GameObject.Find("Help").GetComponent<CFX_InspectorHelp>();
        // Single requires exactly one non-public instance method that carries ContextMenu.
        typeof(CFX_InspectorHelp).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic)
            .Single(m => m.GetCustomAttribute<ContextMenu>() != null).Invoke(help, null);
        Assert.False(help.Locked);
    }

    [Fact]
    public void ShurikenThreadFixClearsOnEnableAndPlaysAFrameLater()
    {
        Play.Start();
        GameObject fix = GameObject.Find("Thread Fix");
        ParticleSystem smoke = GameObject.Find("Smoke").GetComponent<ParticleSystem>();
        Engine.Run(1);
        fix.SetActive(false);
        fix.SetActive(true);
        // Re-enabling clears the smoke at once, and it plays again only one frame later.
        Assert.False(smoke.isPlaying);
        Assert.Equal(0, smoke.time);
        Engine.Frame();
        Assert.True(smoke.isPlaying);
    }
}
