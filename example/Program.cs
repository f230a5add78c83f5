using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The Unity player's part: builds scene 0, runs frames (60 a second of game time) and reads what the
/// player does, one line each: click &lt;object path&gt;, key &lt;KeyCode or button&gt;, wait &lt;seconds&gt;, quit.
/// After each line it prints what the screen shows and what the stand-ins recorded.
/// </summary>
public static class Program
{
	const float SecondsPerAction = 1f;

	static int _records, _errors;

	public static void Main()
	{
		Scenes.Register();
		Host.LoadScene(0);
		Host.Run(SecondsPerAction);
		Print();

		string line;
		while (!Host.HasQuit && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
			{
				continue;
			}
			Console.WriteLine("> " + line);
			Do(line);
			Print();
		}
	}

	static void Do(string line)
	{
		int space = line.IndexOf(' ');
		string command = space < 0 ? line : line.Substring(0, space);
		string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (command)
		{
			case "click":
				Click(arg);
				Host.Run(SecondsPerAction);
				break;
			case "key":
				if (Enum.TryParse(arg, out KeyCode key))
				{
					Host.Press(key);
				}
				else if (arg.StartsWith("Mouse") && int.TryParse(arg.Substring(5), out int button))
				{
					Host.MouseButton(button);
				}
				else
				{
					Host.PressButton(arg);
				}
				Host.Run(SecondsPerAction);
				break;
			case "wait":
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
				{
					Host.Run(seconds);
				}
				break;
			case "quit":
				Host.Quit();
				break;
			default:
				Console.WriteLine("  commands: click <object path>, key <KeyCode or button name>, wait <seconds>, quit");
				break;
		}
	}

	/// <summary>
	/// A mouse click on the object: its click handler (Button, EventTrigger) or its nearest parent's gets it;
	/// with none, it is a click on the screen (mouse button 0 down).
	/// </summary>
	public static void Click(string path)
	{
		GameObject go = Find(path);
		if (go == null)
		{
			Console.WriteLine("  no active object " + path);
			return;
		}
		PointerEventData data = new PointerEventData(null) { button = PointerEventData.InputButton.Left };
		if (ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler) == null)
		{
			Host.MouseButton(0);
		}
	}

	/// <summary>
	/// The active object at path; a part written name#n is the n-th (from 0) active child of that name,
	/// for the clones that share one (Star(Clone)#3).
	/// </summary>
	public static GameObject Find(string path)
	{
		if (!path.Contains("#"))
		{
			return GameObject.Find(path);
		}
		string[] parts = path.Split('/');
		GameObject go = GameObject.Find(parts[0]);
		for (int i = 1; i < parts.Length && go != null; i++)
		{
			string[] nameIndex = parts[i].Split('#');
			int n = nameIndex.Length > 1 ? int.Parse(nameIndex[1]) : 0;
			go = go.transform.Cast<Transform>().Where(c => c.name == nameIndex[0] && c.gameObject.activeInHierarchy).Skip(n).Select(c => c.gameObject).FirstOrDefault();
		}
		return go;
	}

	/// <summary>The scene's active, visible texts, popups and buttons, then the new records and errors.</summary>
	public static void Print()
	{
		Console.WriteLine("[scene " + Host.Scene + ", " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s]");
		foreach (Text t in Visible<Text>().Where(t => t.enabled && t.text.Length > 0))
		{
			Console.WriteLine("  " + PathOf(t.transform) + ": " + t.text);
		}
		foreach (Popup p in Visible<Popup>().Where(p => p.IsVisible))
		{
			Console.WriteLine("  popup " + PathOf(p.transform));
		}
		List<string> buttons = Visible<Button>().Select(b => PathOf(b.transform) + (b.interactable ? "" : " (off)"))
			.GroupBy(b => b).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key).ToList();
		if (buttons.Count > 0)
		{
			Console.WriteLine("  buttons: " + string.Join(", ", buttons));
		}
		if (_records > Host.Records.Count)
		{
			_records = 0;
		}
		for (; _records < Host.Records.Count; _records++)
		{
			Console.WriteLine("  * " + Host.Records[_records]);
		}
		if (_errors > Host.Errors.Count)
		{
			_errors = 0;
		}
		for (; _errors < Host.Errors.Count; _errors++)
		{
			Console.WriteLine("  ! " + Host.Errors[_errors]);
		}
	}

	// Components of active objects in the scene: a prefab's root is not found by GameObject.Find.
	static IEnumerable<T> Visible<T>() where T : Component
	{
		return Resources.FindObjectsOfTypeAll<T>().Where(c => c.gameObject.activeInHierarchy && GameObject.Find("/" + Root(c.transform).name) == Root(c.transform).gameObject);
	}

	static Transform Root(Transform t)
	{
		return t.parent == null ? t : Root(t.parent);
	}

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
