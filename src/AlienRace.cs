/*
 * Holds a race's display name and portrait sprite, set in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlienRace : MonoBehaviour
{
    public string RaceName;
    public Sprite Portrait;
}
