/*
 * Serializable inspector data for one nebula layer: count, spacing, dispersion, textures, colour
 * gradient, material and size bounds.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class NebularLayer
{
	public int LayerID;
	public int CountInLayer;
	public float SpaceBetweenNebula;
	public float Dispersion;
	public List<Texture> Textures;
	public Gradient Color;
	public Material Material;
	public float SizeMin;
	public float SizeMax;
}
