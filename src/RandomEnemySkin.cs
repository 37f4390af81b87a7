/*
 * Picks one skin at random on Start, gives its material to this object's renderer, and activates
 * that skin's mesh with the same material.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomEnemySkin : MonoBehaviour 
{
    [System.Serializable]
    public class Skin
    {
        public SkinnedMeshRenderer mesh;
        public Material material;
    }

    public List<Skin> skins;

    void Start()
    {
        int value = Random.Range(0, skins.Count);
        GetComponent<SkinnedMeshRenderer>().material = skins[value].material;
        skins[value].mesh.gameObject.SetActive(true);
        skins[value].mesh.material = skins[value].material;
    }

}
