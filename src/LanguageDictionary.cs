/*
 * Loads the interface, technology, resource and word JSON files from Text/<language>/ under
 * Resources and answers lookups of a key's desc or name field. Awake keeps the loaded data across
 * instances: the first instance builds it, later ones reuse the previous instance's dictionary and
 * take over Instance. RefreshDictionary rebuilds all four, e.g. after a language change.
 */
using SimpleJSON;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LanguageDictionary : MonoBehaviour {

	public static LanguageDictionary Instance;

	// hack modele
	protected Dictionary<string, JSONNode> dic;

	public void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			RefreshDictionary();
		}
		else 
		{
			dic = Instance.dic;
			Instance = this;
		}
	}

	private void AddDictionary(string fileName)
	{
		string path = string.Format("Text/{0}/{1}", GameplayManager.Instance.Parameters.Language.ToString(), fileName);
		TextAsset textAsset = Resources.Load<TextAsset>(path);
		string content = textAsset.text;
		// Dictionary.Add throws on a repeated name, which is why RefreshDictionary starts from a
		// new dictionary.
		dic.Add(fileName, JSON.Parse(content));
	}

	public void RefreshDictionary()
	{
		dic = new Dictionary<string, JSONNode>();
		AddDictionary("interface");
		AddDictionary("technology");
		AddDictionary("resource");
        AddDictionary("word");
	}

	public string GetValue(string category, string key)
	{
		return dic[category][key]["desc"].Value;
	}
	
	public string GetInterfaceDesc(string key, params object[] param)
	{
        // The text is passed through string.Format only when arguments are given, so literal
        // braces survive when none are.
        if (param != null && param.Length > 0)
        {
            return string.Format(dic["interface"][key]["desc"].Value, param);
        }
	    return dic["interface"][key]["desc"].Value;
	}
	
	public string GetResourceName(string key)
	{
		return dic["resource"][key]["name"].Value;
	}
	
	public string GetResourceDesc(string key)
	{
		return dic["resource"][key]["desc"].Value;
	}
	
	public string GetTechnologyName(string key)
	{
		return dic["technology"][key]["name"].Value;
	}
	
	public string GetTechnologyDesc(string key)
	{
		return dic["technology"][key]["desc"].Value;
	}

	public string GetWord(string word)
    {
        return dic["word"][word]["desc"].Value;
    }
}
