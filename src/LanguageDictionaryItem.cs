using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows in the Text beside it the interface text of Key in the current language.
/// </summary>
public class LanguageDictionaryItem : MonoBehaviour
{
	public string Key;

	void Start()
	{
		RefreshLanguage();
	}

	public void RefreshLanguage()
	{
		GetComponent<Text>().text = LanguageDictionary.Instance.GetInterfaceDesc(Key);
	}
}
