// The start: does the engine's part for the game's scripts on the stand-in in stubs/. It registers the
// build list, builds the three scenes in code as their scene files would hold them, loads scene 0 and
// plays the commands read from standard input, one a line (README.md lists them).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Turns text commands into engine frames for the game's scripts. Start resets the engine's static
/// state, registers the scene builders, which create objects and fill the scripts' public fields,
/// and loads scene 0. Command maps each line's first word onto a helper that either runs
/// Engine.Frame in fixed steps, calls a script method, sends a physics message or prints state. The
/// mixer field links the sound script built for the Main scene with Show, and a new mixer is made
/// on every Start.
/// </summary>
public static class Program
{
	/// <summary>
	/// Every command advances time in steps of this many seconds, so wait 1 runs 50 frames and a
	/// key press takes two.
	/// </summary>
	const double FrameLength = 0.02;
	static AudioMixer mixer;

	static void Main()
	{
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
			Command(line);
	}

	public static void Start()
	{
		// Reset empties the build list and rereads saved settings, so calling Start again, as the
		// tests do, neither doubles the scenes nor loses the preference file.
		Engine.Reset();
		mixer = new AudioMixer { name = "Mixer" };
		Engine.scenes.Add(("Loading", () => Make("Loading").AddComponent<LoadingScript>()));
		Engine.scenes.Add(("Main", BuildMain));
		Engine.scenes.Add(("GamePlay", BuildGamePlay));
		Engine.LoadScene(0);
	}

	public static void Command(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Missing words, unparsable numbers and unknown key names end here with a message instead
		// of stopping the program; exceptions thrown inside scripts are already caught by
		// Engine.Send.
		try
		{
			switch (words.FirstOrDefault())
			{
				case null: break;
				case "wait": Run(Seconds(words[1]), null); break;
				// Every further word is boxed as an int, and Send picks the method by these
				// argument types, so click SelectVehicl 0 needs an overload taking one int.
				case "click": Click(words[1], words.Skip(2).Select(w => (object)int.Parse(w)).ToArray()); break;
				case "key":
					var key = Enum.Parse<KeyCode>(words[1]);
					// The key is pressed in one frame and released in the next; Frame clears both
					// sets at its end, so Update sees GetKeyDown true in one frame and GetKeyUp
					// true in the next.
					Engine.keysDown.Add(key);
					Engine.Frame(FrameLength);
					Engine.keysUp.Add(key);
					Engine.Frame(FrameLength);
					break;
				// With zero seconds Run still makes one pass, so enter and hit send their message
				// once, while stay resends it before every frame for the given time.
				case "enter": Contact("OnTriggerEnter", words[1], words[2], 0); break;
				case "hit": Contact("OnCollisionEnter", words[1], words[2], 0); break;
				case "stay": Contact("OnTriggerStay", words[1], words[2], Seconds(words[3])); break;
				case "show": Show(); break;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			Console.WriteLine("cannot read '" + line + "'");
		}
	}

	static double Seconds(string word) { return double.Parse(word, CultureInfo.InvariantCulture); }

	// Runs frames for that long, doing something before each (a physics contact), until the game quits.
	static void Run(double seconds, Func<bool> beforeFrame)
	{
		do
		{
			if (beforeFrame != null && !beforeFrame())
				return;
			Engine.Frame(FrameLength);
			// The 1e-6 margin absorbs rounding: after 50 steps of 0.02 the remainder of 1.0 is
			// near zero but not exactly zero, and without it an extra frame could run.
			seconds -= FrameLength;
		} while (seconds > 1e-6 && !Engine.quit);
	}

	// As a UI button's On Click: the scene's script that has this public method.
	static void Click(string method, object[] args)
	{
		// Active objects are searched in creation order and the first script that declares the
		// method itself wins; DeclaredOnly keeps inherited public members, such as StartCoroutine,
		// from matching.
		var target = Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>())
			.FirstOrDefault(b => b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly) != null);
		// A name found with unmatched arguments is reported, not called; only a successful call is
		// followed by one frame, so Start, Update and coroutines react before the next command.
		if (target == null)
			Console.WriteLine("no script in this scene has " + method);
		else if (!Engine.Send(target, method, args))
			Console.WriteLine(method + " takes other arguments");
		else
			Engine.Frame(FrameLength);
	}

	static void Contact(string message, string name, string tag, double seconds)
	{
		var target = GameObject.Find(name);
		var other = Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.CompareTag(tag));
		if (target == null || other == null)
		{
			Console.WriteLine(target == null ? "no active object " + name : "no active object tagged " + tag);
			return;
		}
		// Collision messages get a Collision wrapping the other object, trigger messages that
		// object's Collider, which Make gives every tagged object; Send matches the script's
		// method by this argument's type.
		object argument = message == "OnCollisionEnter" ? new Collision(other) : other.GetComponent<Collider>();
		Run(seconds, () =>
		{
			if (!other.activeInHierarchy)
				return false;
			foreach (var b in target.components.OfType<MonoBehaviour>().ToList())
				Engine.Send(b, message, argument);
			return true;
		});
	}

	static void Show()
	{
		Console.WriteLine("scene " + Engine.sceneName);
		foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
			Console.WriteLine(o.name + string.Concat(o.components.Select(State)));
		float music;
		if (mixer.GetFloat("Music", out music))
			Console.WriteLine("mixer Music=" + music);
		Console.WriteLine("timeScale=" + Time.timeScale.ToString(CultureInfo.InvariantCulture));
		foreach (var pref in PlayerPrefs.all)
			Console.WriteLine(pref.Key + "=" + pref.Value);
	}

	static string State(Component c)
	{
		// Only what differs from a default is printed; Text, Button, Image and Animator are tested
		// before Behaviour, so their enabled flag is never shown.
		if (c is Text text)
			return " text=\"" + text.text + "\"";
		if (c is Button button)
			return " interactable=" + button.interactable;
		if (c is Image image)
			return " sprite=" + (image.sprite == null ? "none" : image.sprite.name);
		if (c is Animator animator)
			return string.Concat(animator.bools.Select(p => " " + p.Key + "=" + p.Value));
		if (c is Rigidbody body)
			return body.constraints == RigidbodyConstraints.None ? "" : " " + body.constraints;
		if (c is Behaviour behaviour)
			return behaviour.enabled ? "" : " " + c.GetType().Name + "=off";
		if (!(c is Transform transform))
			return "";
		var euler = transform.rotation.eulerAngles;
		return (transform.position.magnitude < 0.005f ? "" : " position=" + transform.position)
			+ (euler.magnitude < 0.005f ? "" : " rotation=" + euler);
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true, string tag = "Untagged")
	{
		var o = new GameObject(name) { tag = tag };
		o.transform.parent = parent == null ? null : parent.transform;
		o.SetActive(active);
		if (tag != "Untagged")
			o.AddComponent<Collider>();
		return o;
	}

	static T[] Many<T>(int count, Func<int, T> make)
	{
		return Enumerable.Range(1, count).Select(make).ToArray();
	}

	static void BuildMain()
	{
		var menu = Make("MainMenu").AddComponent<MainMenu>();
		menu.MainMenuPanel = Make("MainMenuPanel");
		menu.ModeSelectionPanel = Make("ModeSelectionPanel");
		menu.DifficultyLevelPanel = Make("DifficultyLevelPanel", null, false);
		menu.VehicleSelectionPanel = Make("VehicleSelectionPanel");
		menu.LevelSelectionPanel = Make("LevelSelectionPanel");
		menu.LoadingPanel = Make("LoadingPanel");
		menu.QuitPanel = Make("QuitPanel");
		menu.Buses = Many(4, n =>
		{
			var bus = Make("GarageBus" + n, null, false);
			bus.AddComponent<GarageRotate>();
			return bus;
		});
		menu.NextPreviousBus = new[] { Make("PreviousBus", menu.VehicleSelectionPanel), Make("NextBus", menu.VehicleSelectionPanel) };

		var levels = menu.LevelSelectionPanel.AddComponent<LevelsHandlerLock>();
		levels.LevelButtons = Many(60, n =>
		{
			var button = Make("Level" + n, menu.LevelSelectionPanel).AddComponent<Button>();
			button.interactable = n == 1;
			return button;
		});
		levels.LockImages = Many(60, n => Make("Lock" + n, levels.LevelButtons[n - 1].gameObject, n > 1));

		var sound = Make("SoundManager").AddComponent<SoundManager>();
		sound.SoundOn = new Sprite { name = "SoundOn" };
		sound.SoundOff = new Sprite { name = "SoundOff" };
		sound.Sound = Make("Sound", menu.MainMenuPanel).AddComponent<Button>();
		sound.Sound.gameObject.AddComponent<Image>().sprite = sound.SoundOn;
		sound.audio = mixer;
	}

	static void BuildGamePlay()
	{
		var bus = Make("Bus", null, true, "Bus");
		bus.AddComponent<Rigidbody>();
		bus.AddComponent<RCC_CarControllerV3>();
		var play = bus.AddComponent<GamePlay>();
		play.Player = Many(4, n => Make("BusModel" + n, bus, false));
		var target = Make("Target", bus);
		target.transform.position = new Vector3(2, 0, 0);
		// Positions are set as world coordinates, so SitPosition is at (0, 1, 0) itself, not one
		// unit above Target.
		Make("SitPosition", target).transform.position = new Vector3(0, 1, 0);

		play.PickPassengerLocations = Many(60, n => Make("PickPoint" + n, null, false, "PickPassenger"));
		play.LevelPassengers = Many(60, n =>
		{
			var passenger = Make("MalePassenger", null, false);
			passenger.transform.position = new Vector3(8, 0, 0);
			passenger.AddComponent<Animator>();
			passenger.AddComponent<MaleMoveAndSit>().enabled = false;
			return passenger;
		});
		play.DropPassengerLocations = Many(61, n => Make("DropPoint" + n, null, false, "DropPassenger"));

		play.LevelCompletePanel = Make("LevelCompletePanel", null, false);
		play.LevelFailPanel = Make("LevelFailPanel", null, false);
		play.TimeImage = Make("TimeImage");
		play.TimeText = Make("TimeText", play.TimeImage).AddComponent<Text>();
		play.DamageText = Make("DamageText").AddComponent<Text>();
		Make("Blockers", null, true, "Blockers");
		Make("Water", null, true, "Water");
		Make("StartAppBackPlugin").AddComponent<StartAppBackPlugin>();
	}
}
