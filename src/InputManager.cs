/*
 * Maps the Galaxy, SolarSystem and SpaceShip input buttons to the matching on-screen buttons. Each
 * frame, when the main screen is shown, no modal popup remains and the fade-to-black animator is
 * in its Exit state, at most one such press fires that button's EventTrigger delegates, unless its
 * view is already current or the button is hidden. A 0.6 second cooldown after each trigger
 * ignores quick repeats. Separately, a Validation press clicks the current screen's validation
 * button whenever it is active in the hierarchy and no modal popup remains.
 */
using UnityEngine;

public class InputManager : MonoBehaviour 
{
    public static InputManager Instance;
    /// <summary>
    /// MinValue lets the very first press pass the cooldown.
    /// </summary>
    private float _lastInput = float.MinValue;

    private void OnEnable()
    {
        Instance = this;
    }

    private void Update ()
	{
        bool enoughTimeSinceLastInput = Time.time - _lastInput > .6f;
	    if (enoughTimeSinceLastInput && View.Instance.CurrentViewConfiguration != null &&
	    View.Instance.CurrentViewConfiguration.CurrentScreenTransition.ShowMain &&
        !PopupManager.Instance.RemainsModalPopups)
	    {
	        if (View.Instance.FadeToBlack.ui.Animator.GetCurrentAnimatorStateInfo(0).IsName("Exit"))
	        {
	            if (MainView.Instance.GalaxyButtonVisibility &&
	                View.Instance.CurrentView != View.Instance.GalaxyView.transform && 
                    Input.GetButtonDown("Galaxy"))
	            {
	                ExecuteTrigger(View.Instance.GalaxyButton.transform);
	            }
	            else if (MainView.Instance.SolarSystemButtonVisibility &&
	                     View.Instance.CurrentView != View.Instance.SolarSystemView.transform && 
                         Input.GetButtonDown("SolarSystem"))
	            {
                    ExecuteTrigger(View.Instance.SolarSystemButton.transform);
	            }
	            else if (MainView.Instance.SpaceShipButtonVisibility &&
	                     View.Instance.CurrentView != View.Instance.SpaceShipView.transform &&
                         Input.GetButtonDown("SpaceShip"))
	            {
                    ExecuteTrigger(View.Instance.SpaceShipButton.transform);
	            }
	        }
	    }
	    if (View.Instance.CurrentViewConfiguration != null &&
            View.Instance.CurrentViewConfiguration.CurrentScreenTransition.ValidationButton != null && 
            View.Instance.CurrentViewConfiguration.CurrentScreenTransition.ValidationButton.gameObject.activeInHierarchy &&
            Input.GetButtonDown("Validation") && !PopupManager.Instance.RemainsModalPopups)
	    {
            View.Instance.CurrentViewConfiguration.CurrentScreenTransition.ValidationButton.onClick.Invoke();
	    }
        
		

	}

    private void ExecuteTrigger(Transform button)
    {
        // The cooldown restarts even when the trigger is disabled, and every delegate receives
        // null event data.
        _lastInput = Time.time;
        var eventTrigger = button.GetComponent<UnityEngine.EventSystems.EventTrigger>();
        if (eventTrigger.enabled)
        {
            for (int i = 0; i < eventTrigger.delegates.Count; i++)
            {
                eventTrigger.delegates[i].callback.Invoke(null);
            }
        }
    }
}
