/*
 * Pairs a human word with its alien counterpart; random learning allowed by default.
 */
using UnityEngine;

public class Word : MonoBehaviour
{
	public string Human;
    public string Alien;
    public bool CanLearnRandomly = true;
}
