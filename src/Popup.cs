/*
 * A Panel that registers with PopupManager when shown and hands hiding over to it. It can be moved
 * between the parent captured in Awake and the view's modal popup container. Showing marks its
 * info as not loaded and resets the scrollbar and description position. ModalPanel clicks
 * EscapeButton or ValidateButton from the keyboard.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : Panel
{
    
    public Button EscapeButton;
    public Button ValidateButton;

    public Text Description;
    public Scrollbar ScrollBar;
    public VerticalLayoutGroup VerticalLayoutGroup;

    public bool IsModal;
    public bool KeepModalBackgroundOnHide =false;
    protected bool _infoLoaded;

    private Transform _initialParent;

    [HideInInspector]
    public float StartHide = float.MaxValue;
    

    

    public virtual void Awake()
    {
        _initialParent = transform.parent;
    }

    void OnEnable()
    {
        // PopupEnabled is called on this object and its children, and no receiver is required.
        BroadcastMessage("PopupEnabled",SendMessageOptions.DontRequireReceiver);

    }

    public void Show(string descriptionText)
    {
        Show();
        if (Description != null)
        {
            Description.text = descriptionText; 
        }
        
    }

    public override void Show()
    {
        base.Show();
        _infoLoaded = false;
        PopupManager.Instance.Show(this);
        if (ScrollBar != null)
        {
            ScrollBar.Rebuild(CanvasUpdate.Layout);
            // The description is moved back to its anchor after the scrollbar value is reset.
            ScrollBar.value = 1;   
            if(Description != null)
            {
                Description.rectTransform.anchoredPosition = new Vector2(0, 0);
            }
        }
    }

    public void SetInitialParent()
    {
        transform.SetParent(_initialParent);
    }

    public void SetModalParent()
    {
        transform.SetParent(View.Instance.ModalPanelPopup.transform);
    }

    /// <summary>
    /// Hide is declared with new rather than override, so a call made through a Panel reference
    /// runs Panel.Hide instead of this one.
    /// </summary>
    public new void Hide()
    {
        PopupManager.Instance.Hide(this);
       
    }

    public virtual void Deactivate()
    {
        Hide();
        gameObject.SetActive(false);
    }

    public void LoadInfoExtern()
    {
        LoadInfo();    
    }

    protected virtual void LoadInfo()
    {
        _infoLoaded = true;
    }

   

    
}
