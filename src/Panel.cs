using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A Panel is a field on the game surface screen
/// </summary>
public class Panel : UIBehaviour {

    protected Animator _animator;

    public bool IsVisible;
    public bool DeactivateWhenAnimationEnd = true;
    public virtual void Start()
    {
        if (_animator == null)
        {
            _animator = GetComponent<Animator>();
        }
    }

    /// <summary>
    /// Display the panel 
    /// </summary>
    public virtual void Show()
    {
        // Start() caches the Animator, so Show works even before Unity has called Start.
        Start();
        gameObject.SetActive(true);
        if (_animator != null)
        {
            _animator.SetTrigger("Show");
        }
 
        IsVisible = true;
    }

    /// <summary>
    /// Hide the panel
    /// </summary>
    public virtual void Hide()
    {
        if (IsVisible)
        {
            IsVisible = false;
            if (_animator != null)
            {
                _animator.SetTrigger("Hide");
            }
            else
            {
                // Without an Animator no animation event will call EndHide, so it is called right
                // away.
                EndHide();
            }
           
        }
    }

    /// <summary>
    /// StartShow is call at the begin of the show animation
    /// </summary>
    public virtual void StartShow()
    {
        gameObject.SetActive(true);
        IsVisible = true;
    }

    /// <summary>
    /// EndHide is call at the end of the hide animation
    /// </summary>
    public virtual void EndHide()
    {
        // Skips deactivation if the panel was shown again during the hide animation, or the object
        // is already destroyed.
        if (DeactivateWhenAnimationEnd && !IsVisible && this != null)
        {
            gameObject.SetActive(false);
        }
    }
}
