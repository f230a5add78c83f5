/*
 * Stores the tutorial choice on the player, then loads scene 4 a tenth of a second later through
 * Invoke.
 */
using UnityEngine;

public class GameChoice : MonoBehaviour
{

	//----------------------------------------------------

	public void StartGame(bool withTutorial)
	{
		GameplayManager.Instance.Player.IsPlayingTutorial = withTutorial;
		Invoke("LoadLevel", 0.1f);
	}

	//----------------------------------------------------
	
	void LoadLevel()
	{
		Application.LoadLevel(4);
	}
}
