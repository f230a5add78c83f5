/*
 * On a mobile platform, or in the editor with DebugMode's IsMobileMode ticked, Start destroys
 * every listed component and game object; otherwise it leaves them in place.
 */
using UnityEngine;

public class ExcludeOnMobile : MonoBehaviour
{
	public static ExcludeOnMobile Instance;
	public MonoBehaviour[] BehavoursToExclude;
	public GameObject[] GameObjectsToExclude;

	private void OnEnable()
	{
		Instance = this;
	}

	// Use this for initialization
	void Start()
	{
		if (GameplayManager.Instance.IsMobile())
		{
            for (int i = 0; i < BehavoursToExclude.Length; i++)
            {
                Destroy(BehavoursToExclude[i]);
            }
            for (int i = 0; i < GameObjectsToExclude.Length; i++)
            {
                Destroy(GameObjectsToExclude[i]);
            }
		}
	}
}
