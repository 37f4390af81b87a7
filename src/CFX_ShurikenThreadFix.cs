// Fix of localPosition/localRotation/scale bug on Unity 3.4
// Also fixes bug with Play() not reseting the system,
// loses subemitters, etc.

using UnityEngine;
using System.Collections;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;

    void OnEnable()
    {
        // Collected once on enable, so children added later are not handled.
        systems = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem system in systems)
        {
            system.Stop(true);
            system.Clear(true);
        }
        // All systems are stopped and cleared, then played again one frame later, so each enable
        // starts from an empty state.
        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        yield return null;
        foreach (ParticleSystem system in systems)
        {
            system.Play(true);
        }
    }
}
