// The start: the host's part that Unity would do. It builds the scenes "Menu" and "Stage1" from
// the game's real classes, loads "Menu", runs frames and takes typed commands from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Program holds the command loop and the two scene builders. Engine.Load clears every object,
/// pending Invoke call and coroutine before it runs a builder, so each load of "Menu" or "Stage1"
/// builds that scene from nothing.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Open();
		string line;
		// Engine.Quit is checked before each read. After Application.Quit sets it, the loop stops
		// without waiting for another line; it also stops when standard input ends and ReadLine
		// returns null.
		while (!Engine.Quit && (line = Console.ReadLine()) != null)
			Command(line);
	}

	/// <summary>Registers the two scenes and loads "Menu".</summary>
	public static void Open()
	{
		// Registration has to come before Load, because Load looks up the builder by its name in
		// Engine.Scenes.
		Engine.Scenes["Menu"] = Menu;
		Engine.Scenes["Stage1"] = Stage1;
		Engine.Load("Menu");
	}

	public static void Command(string line)
	{
		// With RemoveEmptyEntries, repeated spaces give no empty words. A blank line gives an
		// empty array, FirstOrDefault returns null and the null case does nothing.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words.FirstOrDefault())
			{
				case null: break;
				case "call": Call(words[1], words.Length > 2 ? words[2] : null); break;
				// The invariant culture makes "0.02" parse with a dot on any locale. Run rounds
				// seconds / 0.02 to whole frames, so "wait 4.9" runs 245 frames.
				case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
				// Enum.Parse throws an ArgumentException for an unknown key name, and the catch
				// below prints it; Escape is the only KeyCode.
				case "key": Engine.Press(Enum.Parse<KeyCode>(words[1])); break;
				case "tilt": Input.acceleration = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), 0, 0); break;
				// Tagged makes a new object whose name and tag are the word. Its constructor adds
				// it to the current scene, and every script on the bike receives the collision.
				case "hit": Bike().SendMessage("OnCollisionEnter", new Collision { gameObject = Tagged(words[1]) }); break;
				case "pass":
					// Both trigger messages are sent at once, before any frame runs, with the
					// collider of one fresh tagged object.
					var collider = Tagged(words[1]).AddComponent<Collider>();
					Bike().SendMessage("OnTriggerEnter", collider);
					Bike().SendMessage("OnTriggerExit", collider);
					break;
				case "load": Engine.Load(words[1]); break;
				case "show": Show(); break;
				default: throw new ArgumentException("commands: call METHOD [ARG], wait SECONDS, key Escape, tilt X, hit TAG, pass TAG, load SCENE, show");
			}
		}
		catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
		{
			// Only these three exception types are printed and the loop goes on. A missing word,
			// as in "wait" alone, gives IndexOutOfRangeException and lands here.
			Console.WriteLine(e.Message);
		}
	}

	/// <summary>A tap on a button: the public method on the scene's script that has it.</summary>
	static void Call(string method, string arg)
	{
		// Inactive objects are searched too. DeclaredOnly skips methods inherited from
		// MonoBehaviour such as Invoke, so only a script's own public methods match. The first
		// match in Engine.Objects order wins.
		var script = Engine.Objects.SelectMany(o => o.GetComponents<MonoBehaviour>())
			.FirstOrDefault(s => s.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null)
			?? throw new ArgumentException("no script in this scene has " + method);
		// An argument that parses as an int is passed as an int, so "Levels 1" passes 1; any other
		// argument is passed as a string, and a missing one as null. SendMessage then calls the
		// method on every script of that object.
		script.gameObject.SendMessage(method, int.TryParse(arg, out int number) ? number : arg);
	}

	static GameObject FindBike() => Engine.Objects.FirstOrDefault(o => o.GetComponent<PlayerMovement>() != null);

	/// <summary>
	/// Throwing an ArgumentException here, rather than returning null, makes "hit", "pass" and
	/// "show" print a message in a scene that has no PlayerMovement.
	/// </summary>
	static GameObject Bike() => FindBike() ?? throw new ArgumentException("no bike in this scene");

	static GameObject Tagged(string tag) => new GameObject(tag) { tag = tag };

	static void Show()
	{
		// Only roots are listed here, and Print walks the children. The prefabs that Cars removes
		// from Engine.Objects never appear.
		foreach (var root in Engine.Objects.Where(o => o.transform.parent == null))
			Print(root, "");
		var bike = FindBike();
		if (bike != null)
			Console.WriteLine($"bike at {bike.transform.position}, speed {bike.GetComponent<Rigidbody>().velocity.magnitude:F1}");
		Console.WriteLine($"timeScale {Time.timeScale}");
		Console.WriteLine("prefs " + string.Join(", ", PlayerPrefs.values.Select(p => $"{p.Key}={p.Value}")));
		Console.WriteLine("ads: " + AdsManager.Instance);
	}

	static void Print(GameObject o, string indent)
	{
		// An inactive object is skipped together with its whole subtree.
		if (!o.activeSelf)
			return;
		// A position at the origin is left out. Each component adds its own fragment, and unlisted
		// types add nothing.
		Console.WriteLine(indent + o.name + (o.transform.position == default ? "" : $" at {o.transform.position}") + string.Concat(o.GetComponents<Component>().Select(c => c switch
		{
			Text t => $" \"{t.text}\"" + (t.color == Color.red ? " (red)" : ""),
			Slider s => $" slider {s.value:F1}",
			Button b => b.interactable ? " [button]" : " [button off]",
			Animator a => string.Concat(a.values.Select(v => $" {v.Key}={v.Value}")),
			MeshRenderer r => r.enabled ? "" : " (not drawn)",
			_ => ""
		})));
		for (int i = 0; i < o.transform.childCount; i++)
			Print(o.transform.GetChild(i).gameObject, indent + "  ");
	}

	/// <summary>
	/// The constructor already puts the object in the scene; a null parent leaves it at the root.
	/// </summary>
	static GameObject Child(string name, Transform parent, bool active = true)
	{
		var o = new GameObject(name);
		o.transform.parent = parent;
		o.SetActive(active);
		return o;
	}

	/// <summary>Fills each unset public or [SerializeField] object field with a new object named after it.</summary>
	static void Fill(MonoBehaviour script, Transform parent, params string[] only)
	{
		// Only fields that are still null are filled, so fields set earlier by the builder are
		// kept. An empty "only" list accepts every field name. A GameObject field gets the new
		// object; a Component field gets a new component of its own type on that object.
		foreach (var field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
			if ((only.Length == 0 || only.Contains(field.Name)) && (field.IsPublic || field.IsDefined(typeof(SerializeField))) && field.GetValue(script) == null
				&& (field.FieldType == typeof(GameObject) || field.FieldType.IsSubclassOf(typeof(Component))))
			{
				var o = Child(field.Name, parent);
				field.SetValue(script, field.FieldType == typeof(GameObject) ? o : o.AddComponent(field.FieldType));
			}
	}

	/// <summary>
	/// Bike0 to Bike3 start inactive.
	/// </summary>
	static GameObject[] Bikes(Transform parent) => Enumerable.Range(0, 4).Select(i => Child("Bike" + i, parent, false)).ToArray();

	/// <summary>Three car prefabs: kept out of the scene, as assets are.</summary>
	static GameObject[] Cars(string name) => Enumerable.Range(1, 3).Select(i =>
	{
		// The car is removed right after its constructor added it. Frames, Show and name lookups
		// then skip it, while Instantiate still clones it, tag included, into the scene.
		var car = new GameObject(name + i) { tag = "Vehicles" };
		Engine.Objects.Remove(car);
		return car;
	}).ToArray();

	static void Menu()
	{
		var game = new GameObject("Menu").AddComponent<StartGame>();
		new GameObject("BackKey").AddComponent<StartAppBackPlugin>();
		// The fields set by hand before Fill keep their nested, partly inactive places. Fill then
		// puts every object left unset at the root.
		game.MainCanvas = Child("MainCanvas", null).AddComponent<Canvas>();
		Child("MainPanel", game.MainCanvas.transform);
		var garage = Child("GaragePanel", game.MainCanvas.transform, false);
		game.Lock = Child("Lock", Child("LockPanel", garage.transform, false).transform);
		Child("Cost", Child("Price", game.Lock.transform).transform).AddComponent<Text>();
		game.LevelsToUnlock = Child("LevelsToUnlock", Child("LevelList", Child("LevelCanvas", null).transform, false).transform);
		// All ten level buttons start with interactable set to false.
		for (int i = 1; i <= 10; i++)
			Child("Level" + i, game.LevelsToUnlock.transform).AddComponent<Button>().interactable = false;
		game._Garage = Child("_Garage", null);
		game.Platform = Child("Platform", game._Garage.transform);
		game.Bikes = Bikes(game.Platform.transform);
		Fill(game, null);
		// Fill creates active objects, so the two "off" buttons are hidden afterwards.
		game.musicButtonOff.gameObject.SetActive(false);
		game.SoundButtonOff.gameObject.SetActive(false);
	}

	static void Stage1()
	{
		var bike = new GameObject("Bike");
		bike.AddComponent<Rigidbody>();
		bike.AddComponent<AudioSource>();
		var traffic = bike.AddComponent<TrafficGenerator>();
		traffic.availableObjects = Cars("Car");
		traffic.objects = new List<GameObject>();
		traffic.objectsMinDistance = 20;
		traffic.objectsMaxDistance = 40;
		var spawner = new GameObject("Vehicles").AddComponent<Vehicles>();
		var cars = Cars("Truck");
		(spawner.p1, spawner.p2, spawner.p3) = (cars[0], cars[1], cars[2]);

		var player = bike.AddComponent<PlayerMovement>();
		// The "MainCamera" tag lets Camera.main find this object while it is active.
		player.die = new GameObject("die") { tag = "MainCamera" };
		var camera = player.die.AddComponent<Camera>();
		(camera.orthographicSize, camera.aspect) = (5, 0.5f);
		// Gamecanvas starts inactive; MenuScript.GameOver shows it.
		var menu = player.die.AddComponent<MenuScript>();
		menu.Gamecanvas = Child("Gamecanvas", null, false).AddComponent<Canvas>();
		player.LevelCompleteCanvas = Child("LevelCompleteCanvas", menu.Gamecanvas.transform, false);
		Child("Level", Child("Panel", player.LevelCompleteCanvas.transform).transform).AddComponent<Text>();

		player.Bikes = Bikes(bike.transform);
		// Bike3 is the only active bike, and its renderers are switched off, so Show prints "(not
		// drawn)".
		var lastBike = player.Bikes[3];
		lastBike.SetActive(true);
		lastBike.AddComponent<MeshRenderer>().enabled = false;
		Child("Wheel", Child("Frame", lastBike.transform).transform).AddComponent<MeshRenderer>().enabled = false;

		var hud = Child("HUD", null);
		player.dead = Child("dead", hud.transform, false).AddComponent<Animator>();
		// These four named fields are placed under the inactive "dead" object. The next Fill, with
		// no name list, skips them because they are already set.
		Fill(player, player.dead.transform, "img", "ScoreToDisp", "H_ScoreToDisp", "Rewarded_Button");
		player.MissionStatus = Child("MissionStatus", hud.transform);
		Child("Mission", player.MissionStatus.transform).AddComponent<Text>();
		// timeup and TimeText are one object.
		player.timeup = player.TimeText = Child("TimeText", hud.transform);
		Fill(player, hud.transform);
		// Fill gave these GameObject fields plain objects, so the Text components are added here.
		foreach (var o in new[] { player.DistText, player.TimeText })
			o.AddComponent<Text>();
		foreach (var o in new[] { player.MissionStatus, player.overtake, player.overtake2, player.timeup, player.Score.gameObject, player.slider.gameObject })
			o.AddComponent<Animator>();
		// Fill put lightObj under HUD; here it moves under the bike.
		player.lightObj.transform.parent = bike.transform;
	}
}
