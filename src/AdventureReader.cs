using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Reads the tutorial, artifact and adventure texts of Resources/Text/&lt;language&gt;/ in the current
/// language, at each call, so a language change shows at the next read.
/// </summary>
public static class AdventureReader
{
	public static string ReadTutorial(int index)
	{
		return Read("tutorial")[index].Value;
	}

	public static string ReadArtifact(int index)
	{
		return Read("artifact")[index].Value;
	}

	/// <summary>
	/// Adventure i has Id i. Each result is written "key value", as "learn rand" or "fuel -10".
	/// </summary>
	public static List<Adventure> ReadAdventures()
	{
		JSONNode node = Read("adventure");
		List<Adventure> adventures = new List<Adventure>();

		for (int i = 0; i < node.Count; i++)
		{
			Adventure adventure = new Adventure();
			adventure.Id = i;
			adventure.Text = node[i]["text"].Value;

			JSONNode choices = node[i]["choices"];
			for (int j = 0; j < choices.Count; j++)
			{
				Choice choice = new Choice();
				choice.Text = choices[j]["text"].Value;

				JSONNode results = choices[j]["results"];
				for (int k = 0; k < results.Count; k++)
				{
					string[] result = results[k].Value.Split(' ');
					choice.ListResults.Add(new Result(result[0], result[1]));
				}

				adventure.ListChoices.Add(choice);
			}

			adventures.Add(adventure);
		}

		return adventures;
	}

	static JSONNode Read(string fileName)
	{
		string path = string.Format("Text/{0}/{1}", GameplayManager.Instance.Parameters.Language.ToString(), fileName);
		return JSON.Parse(Resources.Load<TextAsset>(path).text);
	}
}
