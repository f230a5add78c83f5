using System;

/// <summary>
/// Asks to confirm an action. Its ValidateButton calls Confirm, its EscapeButton Hide.
/// </summary>
public class PopupConfirm : Popup
{
	/// <summary>
	/// Interface key of the text shown when no text is given.
	/// </summary>
	public string TextKey = "areYouSure";

	private Action _actionOnOk;

	public void Show(Action actionOnOk)
	{
		Show(LanguageDictionary.Instance.GetInterfaceDesc(TextKey), actionOnOk);
	}

	public void Show(string text, Action actionOnOk)
	{
		_actionOnOk = actionOnOk;
		Show(text);
	}

	public void Confirm()
	{
		Hide();
		Action action = _actionOnOk;
		_actionOnOk = null;
		action();
	}
}
