using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The Unity player's part: builds scene 0, runs frames (60 a second of game time) and reads what the
/// player does, one line each: click &lt;object path&gt;, drag &lt;object path&gt; &lt;dx&gt; &lt;dy&gt;, scroll &lt;object path&gt;
/// &lt;delta&gt;, key &lt;KeyCode, button or arrow&gt;, wait &lt;seconds&gt;, quit.
/// After each line it prints what the screen shows and what the stand-ins recorded.
/// </summary>
public static class Program
{
	const float SecondsPerAction = 1f;

	static readonly string[] Arrows = { "LeftArrow", "RightArrow", "DownArrow", "UpArrow" };

	static int _printedRecords, _printedErrors;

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
		string[] args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] numbers = args.Skip(2).Select(a => float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : float.NaN).ToArray();
		string arg = args.Length > 1 ? args[1] : "";
		switch (args[0] + " " + numbers.Length)
		{
			case "click 0":
				Click(arg);
				Host.Run(SecondsPerAction);
				break;
			case "drag 2":
				Drag(arg, numbers[0], numbers[1]);
				Host.Run(SecondsPerAction);
				break;
			case "scroll 1":
				Scroll(arg, numbers[0]);
				Host.Run(SecondsPerAction);
				break;
			case "key 0":
				Key(arg);
				break;
			case "wait 0":
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
				{
					Host.Run(seconds);
				}
				break;
			case "quit 0":
				Host.Quit();
				break;
			default:
				Console.WriteLine("  commands: click <object path>, drag <object path> <dx> <dy>, scroll <object path> <delta>, key <KeyCode, button name or arrow>, wait <seconds>, quit");
				break;
		}
	}

	static PointerEventData Pointer()
	{
		return new PointerEventData(null) { button = PointerEventData.InputButton.Left };
	}

	static GameObject Target(string path)
	{
		GameObject go = Find(path);
		if (go == null)
		{
			Console.WriteLine("  no active object " + path);
		}
		return go;
	}

	// As the event system presses: the pointer-down handler of the object or its nearest parent, else its click handler.
	static GameObject Press(GameObject go, PointerEventData data)
	{
		return ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
	}

	/// <summary>
	/// A mouse click on the object as the event system sends it: pointer down, pointer up to what was pressed,
	/// then the click when that is the click handler of the object or its nearest parent. With no click
	/// handler, it is a click on the screen (mouse button 0 down).
	/// </summary>
	public static void Click(string path)
	{
		GameObject go = Target(path);
		if (go == null)
		{
			return;
		}
		PointerEventData data = Pointer();
		GameObject pressed = Press(go, data);
		ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
		GameObject clicked = ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
		if (clicked == null)
		{
			Host.MouseButton(0);
		}
		else if (clicked == pressed)
		{
			ExecuteEvents.Execute(clicked, data, ExecuteEvents.pointerClickHandler);
		}
	}

	/// <summary>
	/// A mouse drag from the object by dx, dy pixels as the event system sends it: pointer down, begin drag
	/// and drag to the object's drag handler (the pressed one gets its pointer up first if it is another),
	/// then pointer up and end drag. No click follows a drag.
	/// </summary>
	public static void Drag(string path, float dx, float dy)
	{
		GameObject go = Target(path);
		if (go == null)
		{
			return;
		}
		PointerEventData data = Pointer();
		GameObject pressed = Press(go, data);
		GameObject dragged = ExecuteEvents.GetEventHandler<IDragHandler>(go);
		data.position = new Vector2(dx, dy);
		ExecuteEvents.Execute(dragged, data, ExecuteEvents.beginDragHandler);
		if (pressed != dragged)
		{
			ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
			pressed = null;
		}
		ExecuteEvents.Execute(dragged, data, ExecuteEvents.dragHandler);
		ExecuteEvents.Execute(pressed, data, ExecuteEvents.pointerUpHandler);
		ExecuteEvents.Execute(dragged, data, ExecuteEvents.endDragHandler);
	}

	/// <summary>The mouse wheel turned by delta (up is positive) over the object: its scroll handler or its nearest parent's.</summary>
	public static void Scroll(string path, float delta)
	{
		GameObject go = Target(path);
		if (go != null)
		{
			PointerEventData data = Pointer();
			data.scrollDelta = new Vector2(0, delta);
			ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.scrollHandler);
		}
	}

	/// <summary>
	/// A key (KeyCode), an input button or mouse button (Mouse0), then the line's second. An arrow is held
	/// for that second: as Unity's default Horizontal and Vertical axes, its axis moves toward its side at 3
	/// a second, then, let go, back to 0 at 3 a second.
	/// </summary>
	public static void Key(string name)
	{
		int arrow = Array.IndexOf(Arrows, name);
		if (arrow >= 0)
		{
			string axis = arrow < 2 ? "Horizontal" : "Vertical";
			float side = arrow % 2 == 0 ? -1 : 1, value = 0;
			for (int i = (int)Math.Round(SecondsPerAction * 60); i > 0; i--)
			{
				value = Math.Min(1, value + 3f / 60);
				Host.SetAxis(axis, side * value);
				Host.Frame();
			}
			while (value > 0)
			{
				value = Math.Max(0, value - 3f / 60);
				Host.SetAxis(axis, side * value);
				Host.Frame();
			}
			return;
		}
		if (Enum.TryParse(name, out KeyCode key))
		{
			Host.Press(key);
		}
		else if (name.StartsWith("Mouse") && int.TryParse(name.Substring(5), out int button))
		{
			Host.MouseButton(button);
		}
		else
		{
			Host.PressButton(name);
		}
		Host.Run(SecondsPerAction);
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
		if (Host.Scene == 5 && View.Instance != null)
		{
			Console.WriteLine("  galaxy camera: " + View.Instance.CameraStars.transform.position);
		}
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
		if (_printedRecords > Host.Records.Count)
		{
			_printedRecords = 0;
		}
		for (; _printedRecords < Host.Records.Count; _printedRecords++)
		{
			Console.WriteLine("  * " + Host.Records[_printedRecords]);
		}
		if (_printedErrors > Host.Errors.Count)
		{
			_printedErrors = 0;
		}
		for (; _printedErrors < Host.Errors.Count; _printedErrors++)
		{
			Console.WriteLine("  ! " + Host.Errors[_printedErrors]);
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
