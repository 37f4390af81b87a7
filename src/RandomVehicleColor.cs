/*
 * Picks one material at random on Start and assigns it to every listed renderer, so all parts
 * share one color.
 */
using UnityEngine;

public class RandomVehicleColor : MonoBehaviour 
{
    public MeshRenderer[] renderers;
    public Material[] materials;

    void Start()
    {
        int value = Random.Range(0, materials.Length);

        foreach(MeshRenderer renderer in renderers)
        {
            renderer.material = materials[value];
        }
    }
}
