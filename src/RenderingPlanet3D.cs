/*
 * Holds inspector-assigned materials, light and ship colours, background transforms and Surface
 * entries, and has no methods.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Use to display the planet
/// </summary>
public class RenderingPlanet3D : MonoBehaviour {

    public Material InSolarSystem;
    public Material Atmosphere;
    public Color FrontLight;
    public Color BackLight;
    public Color ColorStartShip;
    public List<Transform> Backgrounds;
    public List<Surface> Surfaces;
    
    
}
