/*
 * A car variant that keeps its three particle effects drawn on the same sorting layer as the car
 * sprite.
 */
using UnityEngine;

public class LightningCar : Car
{
    [SerializeField] private ParticleSystem dustTrailSparks;
    [SerializeField] private ParticleSystem auraParticles;
    [SerializeField] private ParticleSystem auraSparks;

    public override CarTypes CarType => CarTypes.LightningCar;
    
    public override void ChangeSortingLayerOfCar(string sortingLayer)
    {
        // Returns early when the layer is unchanged, which skips the base call and the renderer
        // lookups.
        if(spriteRenderer.sortingLayerName == sortingLayer)
            return;
        
        base.ChangeSortingLayerOfCar(sortingLayer);

        // Null particle fields are skipped, so each effect is optional on the prefab.
        if (dustTrailSparks != null)
        {
            dustTrailSparks.GetComponent<Renderer>().sortingLayerName = sortingLayer;
        }

        if (auraParticles != null)
        {
            auraParticles.GetComponent<Renderer>().sortingLayerName = sortingLayer;
        }

        if (auraSparks != null)
        {
            auraSparks.GetComponent<Renderer>().sortingLayerName = sortingLayer;
        }
    }


}
