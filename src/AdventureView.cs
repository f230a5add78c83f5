using System;
using System.Collections.Generic;
using AssemblyCSharp;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The adventure met on arriving at an unexplored star: its text and choices in the alien
/// language, then the results of the choice applied and shown, then the solar system. The result
/// popup also serves results from elsewhere (mining, artifacts, tutorial).
/// </summary>
public class AdventureView : MonoBehaviour
{
	[Serializable]
	public class UI
	{
		public Text Text;
		public Transform Choices;
		/// <summary>
		/// A Button with a Text child.
		/// </summary>
		public Button PrefabChoice;
		/// <summary>
		/// Its Description lists the results; its close button calls CloseResultValues.
		/// </summary>
		public Popup PopupResult;
	}

	public static AdventureView Instance;
	public UI ui;

	private Action _actionOnClose;

	public void OnEnable()
	{
		Instance = this;
	}

	public void LoadView()
	{
		SoundReference.Instance.PlayAlienDialogue();
		View.Instance.PopupAdventure.gameObject.SetActive(true);

		List<Adventure> adventures = AdventureReader.ReadAdventures();
		Adventure adventure = adventures[DebugMode.Instance != null ? DebugMode.Instance.NextAdventureId : Dice.Range(0, adventures.Count)];
		ui.Text.text = AlienDictionnary.Instance.TranslateGamePhrase(adventure.Text);

		for (int i = 0; i < ui.Choices.childCount; i++)
		{
			Destroy(ui.Choices.GetChild(i).gameObject);
		}
		ui.Choices.DetachChildren();

		foreach (Choice choice in adventure.ListChoices)
		{
			Button button = Instantiate(ui.PrefabChoice);
			button.transform.SetParent(ui.Choices, false);
			button.GetComponentInChildren<Text>(true).text = AlienDictionnary.Instance.TranslateGamePhrase(choice.Text);
			button.onClick.AddListener(() => Choose(choice));
		}
	}

	public void UnloadView()
	{
		View.Instance.PopupAdventure.gameObject.SetActive(false);
	}

	public void Choose(Choice choice)
	{
		View.Instance.PopupAdventure.gameObject.SetActive(false);
		ShowResultValues(choice.ListResults, EndAdventure);
	}

	private void EndAdventure()
	{
		if (GameplayManager.Instance.ShowGameOver())
		{
			return;
		}

		View.Instance.GalaxyView.ShowRanges();
		SoundReference.Instance.NextMusicType = SoundReference.MusicType.Star;
		if (DebugMode.Instance == null || DebugMode.Instance.ShowSolarSystemAfterAdventure)
		{
			View.Instance.SolarSystemView.GetComponent<ViewConfiguration>().ChangeView();
		}
		else
		{
			View.Instance.GalaxyView.GetComponent<ViewConfiguration>().ChangeView();
		}
		SaveManager.Instance.SaveGame();
	}

	/// <summary>
	/// Applies the results and lists what they did; actionOnClose runs when the list is closed.
	/// </summary>
	public void ShowResultValues(List<Result> results, Action actionOnClose)
	{
		_actionOnClose = actionOnClose;

		List<string> lines = new List<string>();
		foreach (Result result in results)
		{
			string line = ApplyResult(result);
			if (!string.IsNullOrEmpty(line))
			{
				lines.Add(line);
			}
		}

		SoundReference.Instance.PlayReward();
		ui.PopupResult.Show(string.Join("\n", lines.ToArray()));
	}

	public void CloseResultValues()
	{
		ui.PopupResult.Hide();
		_actionOnClose();
	}

	/// <summary>
	/// Keys: "learn" a technology abbreviation, a word or "rand"; "break" and "destroy" a
	/// technology of the ship by abbreviation; "fuel", "oxygen", "hull" a signed amount.
	/// Returns the line shown, null when nothing happened.
	/// </summary>
	private string ApplyResult(Result result)
	{
		LanguageDictionary dictionary = LanguageDictionary.Instance;

		switch (result.Key)
		{
			case "learn":
				return Learn(result.Value);
			case "break":
			case "destroy":
				TechnologyType technologyType = Data.Instance.Technologies.Find(t => t.abbreviation == result.Value).Type;
				TechnologyItem technologyItem = GameplayManager.Instance.Player.SpaceShip.GetTechnology(technologyType);
				if (technologyItem == null)
				{
					return null;
				}
				string technologyName = dictionary.GetTechnologyName(result.Value);
				if (result.Key == "break")
				{
					technologyItem.SetOutOfService();
					return string.Format(dictionary.GetInterfaceDesc("isBroken"), technologyName);
				}
				technologyItem.Destroy(true);
				return string.Format(dictionary.GetInterfaceDesc("isDestroyed"), technologyName);
			case "fuel":
				GameplayManager.Instance.ChangeFuel(int.Parse(result.Value));
				break;
			case "oxygen":
				GameplayManager.Instance.ChangeOxygen(int.Parse(result.Value));
				break;
			case "hull":
				GameplayManager.Instance.ChangeHull(int.Parse(result.Value));
				break;
			default:
				return null;
		}

		return dictionary.GetInterfaceDesc(result.Key) + " " + result.Value;
	}

	/// <summary>
	/// "rand" picks among the technologies not known yet and the words not known yet that can be
	/// learnt randomly. A learnt technology gets its bar in PopupTechnology.
	/// </summary>
	private string Learn(string value)
	{
		Player player = GameplayManager.Instance.Player;

		if (value == "rand")
		{
			List<string> unknowns = Data.Instance.Technologies.FindAll(t => !player.ListKnownTechnologies.Contains(t.Type)).ConvertAll(t => t.abbreviation);
			unknowns.AddRange(Data.Instance.Words.FindAll(w => w.CanLearnRandomly && !player.ListKnownWords.Contains(w.Human)).ConvertAll(w => w.Human));
			if (unknowns.Count == 0)
			{
				return null;
			}
			value = unknowns[Dice.Range(0, unknowns.Count)];
		}

		Technology technology = Data.Instance.Technologies.Find(t => t.abbreviation == value);
		if (technology != null)
		{
			if (player.ListKnownTechnologies.Contains(technology.Type))
			{
				return null;
			}
			player.ListKnownTechnologies.Add(technology.Type);
			View.Instance.PopupTechnology.AddTechnologyBar(technology.Type);
			SoundReference.Instance.PlayTechWin();
			return string.Format(LanguageDictionary.Instance.GetInterfaceDesc("learnTechnology"), LanguageDictionary.Instance.GetTechnologyName(value));
		}

		if (player.ListKnownWords.Contains(value))
		{
			return null;
		}
		player.ListKnownWords.Add(value);
		return string.Format(LanguageDictionary.Instance.GetInterfaceDesc("learnWord"), LanguageDictionary.Instance.GetWord(value));
	}
}
