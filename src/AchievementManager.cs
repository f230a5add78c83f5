/*
 * Unlocks a Steam achievement for a given type. It finds the entry in Data.Instance.Achievements
 * by Type, then sets and stores that entry's SteamID, but only when SteamManager reports Steam as
 * initialized; otherwise the call does nothing.
 */
using UnityEngine;
using System;

public class AchievementManager : MonoBehaviour
{
	//----------------------------------------------------------------------

	public static AchievementManager Instance;

	//----------------------------------------------------------------------

	void OnEnable()
	{
		Instance = this;
	}

	//----------------------------------------------------------------------

	public void UnlockAchievement(AchievementType achievementType)
	{
		Achievement achievement = Data.Instance.Achievements.Find(a => a.Type == achievementType);
		
		if (SteamManager.Initialized)
		{
			Steamworks.SteamUserStats.SetAchievement( achievement.SteamID );
			Steamworks.SteamUserStats.StoreStats();
		}
	}

    //----------------------------------------------------------------------
}
