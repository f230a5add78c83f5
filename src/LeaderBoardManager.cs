/*
 * Sends scores to the Steam leaderboard when SteamManager is initialized, and drops them
 * otherwise.
 */
using UnityEngine;

public class LeaderBoardManager : MonoBehaviour
{
	public static LeaderBoardManager Instance;

	private void OnEnable()
	{
		Instance = this;
	}
	
	
	public void PublishScore(int score)
	{
		if (SteamManager.Initialized)
		{
			SteamManager.Instance.UploadLeaderBoardScore(score);
		}
	}
}
