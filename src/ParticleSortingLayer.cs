/*
 * On Start, applies the configured sorting layer name and order to the renderer of this object's
 * particle system, so the particles draw in that layer.
 */
using UnityEngine;

public class ParticleSortingLayer : MonoBehaviour
{
    public int sortingOrder = 51;
    public string sortingLayerName = "foreground";

    // Use this for initialization
    void Start()
    {
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = sortingLayerName;
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = sortingOrder;
    }
}
