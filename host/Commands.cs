// The host's typed commands: wait, tap, touch, button, app, remote, keyboard, show, quit. The tests drive the game through the same calls.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;

namespace Host
{
	public static class Commands
	{
		/// <summary>Registers the scene builders, loads the first scene and runs a frame so that it is built.</summary>
		public static void Start(string sceneName)
		{
			Scenes.SceneBuilders.RegisterAll();
			SceneManager.LoadScene(sceneName);
			Engine.RunFrames(1);
		}

		/// <summary>Runs the frames of the time; while connected to the Photon relay they keep to the wall clock, so that
		/// two hosts play together.</summary>
		static void Wait(float seconds)
		{
			DateTime start = DateTime.UtcNow;
			float startTime = Time.unscaledTime;
			while (Time.unscaledTime - startTime < seconds - 1e-4f && !Engine.QuitRequested)
			{
				Engine.Step();
				if (PhotonNetwork.connected || PhotonNetwork.connecting)
				{
					TimeSpan ahead = TimeSpan.FromSeconds(Time.unscaledTime - startTime) - (DateTime.UtcNow - start);
					if (ahead > TimeSpan.Zero)
						System.Threading.Thread.Sleep(ahead);
				}
			}
		}

		public static RuntimePlatform ParsePlatform(string name)
		{
			switch (name.ToLowerInvariant())
			{
				case "android": return RuntimePlatform.Android;
				case "ios": return RuntimePlatform.IPhonePlayer;
				case "tvos": return RuntimePlatform.tvOS;
				default: throw new ArgumentException("unknown platform " + name);
			}
		}

		/// <summary>Runs one command line; false on quit.</summary>
		public static bool Execute(string line)
		{
			string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				return true;
			switch (words[0])
			{
				case "wait":
					Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
					break;
				case "tap":
					Tap(string.Join(" ", words.Skip(1)));
					break;
				case "touch":
					Input.SimulateTouch(ParsePhase(words[1]), new Vector2(Number(words[2]), Number(words[3])));
					Engine.RunFrames(1);
					break;
				case "button":
					Input.SimulateButton(string.Join(" ", words.Skip(1)));
					Engine.RunFrames(2);
					break;
				case "app":
					Engine.ApplicationPause(words[1] == "pause");
					Engine.RunFrames(1);
					break;
				case "remote":
					Remote(words.Skip(1).ToArray());
					break;
				case "keyboard":
					Keyboard(words.Length > 1 ? words[1] : "", string.Join(" ", words.Skip(2)));
					break;
				case "show":
					Console.WriteLine(Show());
					break;
				case "quit":
					return false;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
			}
			return true;
		}

		static float Number(string word)
		{
			return float.Parse(word, CultureInfo.InvariantCulture);
		}

		static TouchPhase ParsePhase(string word)
		{
			switch (word)
			{
				case "began": return TouchPhase.Began;
				case "moved": return TouchPhase.Moved;
				case "ended": return TouchPhase.Ended;
				default: throw new ArgumentException("touch began|moved|ended X Y");
			}
		}

		/// <summary>Clicks the active object of that name (NAME#N: the N-th of that name): its Button and pointer-click
		/// handlers; then runs a frame.</summary>
		public static bool Tap(string name)
		{
			int hash = name.LastIndexOf('#');
			int index = hash > 0 ? int.Parse(name.Substring(hash + 1), CultureInfo.InvariantCulture) - 1 : 0;
			string objectName = hash > 0 ? name.Substring(0, hash) : name;
			GameObject target = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
				.Where(g => g.activeInHierarchy && g.name == objectName).Skip(index).FirstOrDefault();
			if (target == null)
			{
				Console.WriteLine("tap: no active object named " + name);
				return false;
			}
			ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
			Engine.RunFrames(1);
			return true;
		}

		/// <summary>The Apple TV remote, as the TV input module and the TV bowler read it: <c>swipe up|down|left|right</c>
		/// (a touch moved across half the pad, with the pad axes; a sideways one from the middle of the pad or, with
		/// <c>upper|lower</c>, of that part of it), <c>select</c> (a pad click), <c>menu</c>, <c>playpause</c>,
		/// and <c>swing SPEED</c> (the pad held down while the remote swings, pointing down at the release, at that
		/// acceleration, then let go). Runs the frames that the input takes.</summary>
		public static void Remote(string[] args)
		{
			switch (args.Length > 0 ? args[0] : "")
			{
				case "swipe":
					Vector2 direction = ParseDirection(args.Length > 1 ? args[1] : "");
					float part = direction.y == 0f ? ParsePart(args.Length > 2 ? args[2] : "") : 0f;
					// The pad axes are the finger's place on the pad, from -1 to 1, the vertical one positive downwards;
					// touch positions are positive upwards. The touch moves over a quarter of the screen after the pad
					// has counted it as a swipe: one move of focus.
					Vector2 position = new Vector2(Screen.width / 2f, Screen.height / 2f);
					Vector2 step = new Vector2(direction.x * Screen.width / 8f, direction.y * Screen.height / 8f);
					Input.SetAxis("tvOS Pad Horizontal", 0f);
					Input.SetAxis("tvOS Pad Vertical", part);
					Input.SimulateTouch(TouchPhase.Began, position);
					Engine.RunFrames(1);
					for (int count = 1; count <= 4; count++)
					{
						Input.SetAxis("tvOS Pad Horizontal", direction.x * count / 4f);
						Input.SetAxis("tvOS Pad Vertical", part - direction.y * count / 4f);
						Input.SimulateTouch(TouchPhase.Moved, position + step * count);
						Engine.RunFrames(1);
					}
					Input.SimulateTouch(TouchPhase.Ended, position + step * 4f);
					Engine.RunFrames(1);
					Input.SetAxis("tvOS Pad Horizontal", 0f);
					Input.SetAxis("tvOS Pad Vertical", 0f);
					break;
				case "select":
					Input.SimulateButton("tvOS Pad Click");
					Engine.RunFrames(2);
					break;
				case "menu":
					Input.SimulateButton("tvOS Menu");
					Engine.RunFrames(2);
					break;
				case "playpause":
					Input.SimulateButton("tvOS PlayPause");
					Engine.RunFrames(2);
					break;
				case "swing":
					float speed = args.Length > 1 ? Number(args[1]) : 7f;
					Input.gyro.gravity = new Vector3(0f, 1f, 0f);
					Input.gyro.userAcceleration = new Vector3(0f, speed, 0f);
					Input.SimulateButton("tvOS Pad Click");
					Engine.RunFrames(2);
					Input.gyro.userAcceleration = Vector3.zero;
					Input.gyro.gravity = new Vector3(0f, -1f, 0f);
					break;
				default:
					Console.WriteLine("remote swipe up|down|left|right [upper|lower] | select | menu | playpause | swing SPEED");
					break;
			}
		}

		/// <summary>The open on-screen keyboard: <c>type TEXT</c> (its text becomes TEXT, as typed over what it held) and
		/// <c>done</c> (its Done key). Runs a frame.</summary>
		static void Keyboard(string action, string text)
		{
			TouchScreenKeyboard keyboard = UnityEngine.Object.FindObjectsOfType<InputField>().Select(field => field.touchScreenKeyboard)
				.FirstOrDefault(open => open != null && open.active);
			if (keyboard == null || (action != "type" && action != "done"))
			{
				Console.WriteLine(keyboard == null ? "keyboard: no keyboard is open" : "keyboard type TEXT | done");
				return;
			}
			if (action == "type")
				keyboard.text = text;
			else
				keyboard.status = TouchScreenKeyboard.Status.Done;
			Engine.RunFrames(1);
		}

		static Vector2 ParseDirection(string word)
		{
			switch (word)
			{
				case "up": return new Vector2(0f, 1f);
				case "down": return new Vector2(0f, -1f);
				case "left": return new Vector2(-1f, 0f);
				case "right": return new Vector2(1f, 0f);
				default: throw new ArgumentException("remote swipe up|down|left|right");
			}
		}

		static float ParsePart(string word)
		{
			switch (word)
			{
				case "": return 0f;
				case "upper": return -0.5f;
				case "lower": return 0.5f;
				default: throw new ArgumentException("remote swipe left|right [upper|lower]");
			}
		}

		/// <summary>The active scene and the text of every active Text and input field.</summary>
		public static string Show()
		{
			var lines = new System.Collections.Generic.List<string> { "scene: " + SceneManager.GetActiveScene().name };
			foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
			{
				if (text.GetComponentInParent<InputField>() == null)
					lines.Add("  " + text.name + ": " + text.text);
			}
			foreach (InputField field in UnityEngine.Object.FindObjectsOfType<InputField>())
				lines.Add("  " + field.name + " [input]: " + field.text);
			return string.Join(Environment.NewLine, lines);
		}
	}
}
