/*
 * On start, waits a tenth of a second, starts the player's chrono, then loads scene 5.
 */
using UnityEngine;

public class LoadingScene : MonoBehaviour
{

	//-----------------------------------------------------------------

	void Start()
	{	
		Invoke("LoadLevel", 0.1f);
	}

	//-----------------------------------------------------------------

	void LoadLevel()
	{
		GameplayManager.Instance.Player.StartChrono();
		Application.LoadLevel(5);
	}

    //-----------------------------------------------------------------
}
