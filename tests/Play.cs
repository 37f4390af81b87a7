using System.Linq;
using BehaviorDesigner.Runtime;
using Opsive.ThirdPersonController;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's play scene as Unity would, after the given saved values, and runs its first frames.</summary>
static class Play
{
    public static PlayScene Start(params string[] saved)
    {
        Engine.Clear();
        UnityEngine.Random.InitState(7);
        Program.Preset(saved);
        PlayScene scene = PlayScene.Build();
        Engine.Run(0.1f);
        return scene;
    }

    public static CharacterHealth[] LiveEnemies()
    {
        return Object.FindObjectsOfType<BehaviorTree>().Select(t => t.GetComponent<CharacterHealth>()).Where(h => h.CurrentHealth > 0).ToArray();
    }

    /// <summary>Kills the wave with damage, as the player's weapons would.</summary>
    public static void KillWave()
    {
        foreach (CharacterHealth enemy in LiveEnemies())
            enemy.Damage(1000, enemy.transform.position, Vector3.zero, null, enemy.gameObject);
    }

    /// <summary>A target with health in front of the gun of a vehicle at the spawn point.</summary>
    public static Health Target()
    {
        GameObject target = new GameObject("Target");
        target.AddComponent<Collider>().radius = 1;
        target.transform.position = new Vector3(6, 1, 10);
        return target.AddComponent<Health>();
    }
}
