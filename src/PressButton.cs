/*
 * At start, attaches to the assigned Button the SoundReference sound that matches Type: push for
 * Normal, cancel for Cancel, close for Close. Without a Button nothing is attached.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class PressButton : MonoBehaviour {

    public enum ButtonType
    {
        Normal,
        Cancel,
        Close,
    }
	public Text Text;
    public Image Icon;
	public Button Button;
    public LanguageDictionaryItem LanguageDictionaryItem;
    public ButtonType Type;
	void Start()
	{
		// Listeners are added only here, once per Start, and are never removed.
		if(Button != null)
		{
            switch (Type)
            {
                case ButtonType.Normal:
                    Button.onClick.AddListener(SoundReference.Instance.PlayButtonPush);
                    break;
                case ButtonType.Cancel:
                    Button.onClick.AddListener(SoundReference.Instance.PlayCancel);
                    break;
                case ButtonType.Close:
                    Button.onClick.AddListener(SoundReference.Instance.PlayClose);
                    break;
                default:
                    break;
            }

		}
	}


}
