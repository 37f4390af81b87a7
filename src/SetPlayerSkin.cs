/*
 * Shows the player's chosen skin by hiding the previous skin's mesh, activating the new one and
 * setting this object's base material and the mesh's material. The index comes from the saved
 * "skin" preference in UpdateSkin or directly from SetSkin.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetPlayerSkin : MonoBehaviour 
{
    [System.Serializable]
    public class Skin
    {
        public Material baseMaterial;
        public SkinnedMeshRenderer mesh;
        public Material material;
    }

    public List<Skin> skins;
    int currentSkin;

    void Start()
    {
        UpdateSkin();
    }


    public void UpdateSkin()
    {
        // currentSkin starts at 0, so the first call hides skin 0 before reading the saved value.
        SetSkinEnabled(currentSkin, false);
        currentSkin = PlayerPrefs.GetInt("skin", 0);
        SetSkinEnabled(currentSkin, true);
    }

    void SetSkinEnabled(int skinID, bool enabled)
    {
        skins[skinID].mesh.gameObject.SetActive(enabled);


        if (enabled)
        {
            GetComponent<SkinnedMeshRenderer>().material = skins[skinID].baseMaterial;
            skins[skinID].mesh.material = skins[skinID].material;
        }
    }

    public void SetSkin (int skinID)
    {
        SetSkinEnabled(currentSkin, false);

        currentSkin = skinID;

        SetSkinEnabled(currentSkin, true);
        Debug.Log("yep");
    }

}
