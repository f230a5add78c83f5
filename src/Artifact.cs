/*
 * Pairs an artifact's numeric Id with the sprite used to show it.
 */
using UnityEngine;

public class Artifact : MonoBehaviour
{
    public int Id;
    public Sprite Image;
}
