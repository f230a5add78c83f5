/*
 * Holds the garden-planet renderings and exposes them through the static Instance, which each
 * enable reassigns.
 */
using UnityEngine;

public class GardenPlanetTexture : MonoBehaviour
{
    public RenderingPlanet3D[] RenderingPlanet3D;

    public static GardenPlanetTexture Instance;

    private void OnEnable()
    {
        Instance = this;
    }
}
