/*
 * Writes one sorting layer name and sorting order to renderers on this object and, optionally, on
 * its children. It runs on Awake and again on every inspector change. Mesh, particle-system and
 * sprite renderers are handled through matching SetSortingLayer overloads, and each overload
 * ignores null.
 */
using System;
using Sirenix.Utilities;
using UnityEngine;
using Object = System.Object;
using Sirenix.OdinInspector;

public class SortingLayerController : SerializedMonoBehaviour
{
    public string SortingLayerName;
    public int sortingOrder;

    public bool ApplyToChild = true;


    private void Awake()
    {
        Apply();
    }

    private void OnValidate()
    {
        Apply();
    }

    public void Apply()
    {
        // This object may have no MeshRenderer; the overload's null check covers that case.
        var spriteRenderer = GetComponent<MeshRenderer>();
        SetSortingLayer(spriteRenderer);

        // With ApplyToChild off, only a MeshRenderer on this object is changed; its sprite and
        // particle renderers are reached only through the child searches below.
        if (ApplyToChild)
        {
            // GetComponentsInChildren also returns this object's own components and, by default,
            // skips inactive children, so this object's MeshRenderer is set a second time here.
            MeshRenderer[] meshRenderers = this.GetComponentsInChildren<MeshRenderer>();

            foreach (var renderer in meshRenderers)
            {
                SetSortingLayer(renderer);
            }

            ParticleSystemRenderer[] particleRenderers = this.GetComponentsInChildren<ParticleSystemRenderer>();

            foreach (var renderer in particleRenderers)
            {
                SetSortingLayer(renderer);
            }

            SpriteRenderer[] spriteRenderers = this.GetComponentsInChildren<SpriteRenderer>();
            
            foreach (var renderer in spriteRenderers)
            {
                SetSortingLayer(renderer);
            }
        }
    }

    void SetSortingLayer(SpriteRenderer spriteRenderer)
    {
        if (spriteRenderer == null) return;
        
        spriteRenderer.sortingLayerName = SortingLayerName;
        spriteRenderer.sortingOrder = sortingOrder;
    }
    
    void SetSortingLayer(ParticleSystemRenderer particleSystem)
    {
        if (particleSystem == null) return;
        
        particleSystem.sortingLayerName = SortingLayerName;
        particleSystem.sortingOrder = sortingOrder;
    }

    void SetSortingLayer(MeshRenderer renderer)
    {
        if(renderer == null ) return;
        
        renderer.sortingLayerName = SortingLayerName;
        renderer.sortingOrder = sortingOrder;
    }
}
