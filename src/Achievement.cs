/*
 * Holds one achievement's type, its per-platform IDs and two developer progress flags, all set in
 * the Inspector.
 */
using UnityEngine;

public class Achievement : MonoBehaviour
{
    public AchievementType Type;
    public string GoogleID;
    public string SteamID;
    public string AppleID = "YOUR_APPLE_ACHIEVEMENT_ID";
    [Header("Developper")]
    public bool Done;
    public bool Tested;
}
