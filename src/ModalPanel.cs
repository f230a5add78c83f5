/*
 * Routes keyboard shortcuts to the first Popup found by GetComponentInChildren, which looks at
 * this object and then its active children. Escape invokes that popup's EscapeButton click
 * handlers, and the "Validation" input button invokes its ValidateButton ones. Both shortcuts are
 * ignored while the player is in the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ModalPanel : MonoBehaviour
{
    /// <summary>
    /// Use to close the popup on the top of the stack
    /// </summary>
    public void CloseCurrentModalPopup()
    {
        Popup lPopup = GetComponentInChildren<Popup>();

        // A popup without the matching button, or no popup at all, makes the key do nothing.
        if (lPopup != null && lPopup.EscapeButton != null)
        {
            lPopup.EscapeButton.onClick.Invoke();
        }
    }

    /// <summary>
    /// Use to validate the popup
    /// </summary>
    public void ValidateCurrentModalPopup()
    {
        Popup lPopup = GetComponentInChildren<Popup>();
        if (lPopup != null && lPopup.ValidateButton != null)
        {
            lPopup.ValidateButton.onClick.Invoke();
        }
    }

    void Update()
    {
        if (GameplayManager.Instance.Player.IsPlayingTutorial)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape)) 
        {
            CloseCurrentModalPopup();
        }

        if(Input.GetButtonDown("Validation")) 
        {
            ValidateCurrentModalPopup();
        }
    }
        
}
