using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the popups shown, last shown last. Modal popups stack: only the top one sits in the modal
/// layer (View.ModalPanelPopup, shown while any is up), the ones under it go back to their parent.
/// </summary>
public class PopupManager : MonoBehaviour
{
	public static PopupManager Instance;

	public List<Popup> Popups = new List<Popup>();
	public bool RemainsModalPopups;

	void OnEnable()
	{
		Instance = this;
	}

	public void Show(Popup popup)
	{
		Popups.Remove(popup);
		Popup previousModal = Popups.FindLast(p => p.IsModal);
		Popups.Add(popup);

		if (popup.IsModal)
		{
			if (previousModal != null)
			{
				previousModal.SetInitialParent();
			}
			popup.SetModalParent();
			View.Instance.ModalPanelPopup.Show();
		}

		RemainsModalPopups = Popups.Exists(p => p.IsModal);
	}

	public void Hide(Popup popup)
	{
		// Panel's Hide, which Popup.Hide hides to come here.
		((Panel)popup).Hide();

		// A popup that was not shown leaves the modal layer as it is.
		if (Popups.Remove(popup) && popup.IsModal)
		{
			popup.SetInitialParent();
			Popup topModal = Popups.FindLast(p => p.IsModal);
			if (topModal != null)
			{
				topModal.SetModalParent();
			}
			else if (!popup.KeepModalBackgroundOnHide)
			{
				View.Instance.ModalPanelPopup.Hide();
			}
		}

		RemainsModalPopups = Popups.Exists(p => p.IsModal);
	}
}
