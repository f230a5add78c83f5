/*
 * Exposes a static instance, set on each enable, and two stat-name constants to pass to SetStat.
 */
using UnityEngine;

public class StatsManager : MonoBehaviour
{
    public const string CONNECTION = "connection";
    public const string STAR_VISITED = "starVisited";

    public static StatsManager Instance;

    private void OnEnable()
    {
        Instance = this;
    }

    public void SetStat(string statName)
    {
    }

}
