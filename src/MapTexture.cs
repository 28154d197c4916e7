/*
 * Swaps this object's mesh material texture to the textureList entry at a given index, through the
 * static instance that Awake sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapTexture : MonoBehaviour
{
    public List<Texture> textureList;
    public static MapTexture instance;

    private void Awake()
    {
        instance = this;
    }

    public static void ChangeMapTexture (int i)
    {
        MeshRenderer meshRenderer = instance.GetComponent<MeshRenderer>();
        meshRenderer.material.mainTexture = instance.textureList[i];
    }
    
}
