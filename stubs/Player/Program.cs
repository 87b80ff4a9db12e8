// The program's start, a stand-in for the Unity player: loads the first scene through the engine stand-in and
// runs frames. Lines on standard input are the user's actions:
//   tap NAME          the active object of that name is touched: OnPress down and up, then OnClick (and Input
//                     reports the touch: down on the next frame, up on the one after; hold and drag likewise)
//   type NAME TEXT    sets the UIInput of that object to TEXT and submits it; on a UIPopupList, picks the entry TEXT
//   wait N            runs N frames before the next action
//   hold NAME [N]     a touch held down on that object for N frames (default 40), then lifted (a long press)
//   drag NAME TARGET  a touch held down on that object, then moved onto TARGET and lifted there (drag and drop)
//   drag NAME left|right  a touch held down on that object, then moved 40 units to that side and lifted (a swipe)
//   drag NAME up|down  a touch held down on that object, then moved 100 units up or down and lifted (a list scrolled)
//   back              the device's back key (Android's; Input reports KeyCode.Escape down on the next frame)
//   scene             prints the active scene and its active objects (with UILabel texts)
//   pause / resume    the application goes to the background / comes back (OnApplicationPause)
//   quit              ends
// A touch is handled in the next frame's Update (down, then up on the frame after); a tap, type, hold or drag after
// it waits until it is up.
// NAME#N names the Nth active object of that name (the rows of a list made from one prefab share a name).
// Usage: Player [SceneName] [--frames N] [--boot]
//   --boot: ApplicationScene runs first (the application's start: bundles, sound, the loading scene, the network
//   manager) and LoginScene (the save data, the tables, the session), and the named scene loads in place of
//   TitleScene, the scene that the login goes on to.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.StandIn;

static class Program
{
	/// <summary>Scenes whose root class is spelled otherwise; null: the scene has no root class.</summary>
	static readonly (string scene, string ns)[] SceneTable =
	{
		("DungeonAreaPrologueScene", "DungeonAreaProlugueScene"),
		("SolcheSelectScene", "SolcheSelect"),
		("RootMenuAdditiveScene", "RootMenuAddtiveScene"),
		("TouchEffectScene", null),
		("EmptyScene", null),
	};

	static int Main(string[] args)
	{
		string scene = "ApplicationScene";
		int frames = 3000;
		bool boot = false;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--frames" && i + 1 < args.Length) frames = int.Parse(args[++i]);
			else if (args[i] == "--boot") boot = true;
			else scene = args[i];
		}
		if (boot && scene != "ApplicationScene")
		{
			Host.SceneInPlaceOf["TitleScene"] = scene;
			scene = "ApplicationScene";
		}

		// Without GAME_SERVER_ADDRESS the run answers its own requests: the server stand-in starts in-process.
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SERVER_ADDRESS")))
			GameServer.Server.Start(GameServer.Server.DefaultAddress);
		foreach (var entry in SceneTable) Host.SceneNamespaces[entry.scene] = entry.ns;
		Host.Assemblies.Add(Assembly.Load("Game"));

		Func<string> next = Console.IsInputRedirected ? (Func<string>)Console.In.ReadLine : Background();
		Host.LoadScene(scene);
		int waitUntil = 0, touchUp = 0;
		string held = null;
		bool inputOpen = true;
		Action pending = null;
		// The actions due are run before the frame limit is checked, so those after a wait that ends at the last frame run too.
		while (!Host.QuitRequested)
		{
			while (inputOpen && Host.FrameCount >= waitUntil)
			{
				if (pending != null)
				{
					Action step = pending;
					pending = null;
					step();
					continue;
				}
				string line = held ?? next();
				held = null;
				if (line == null) { if (Console.IsInputRedirected) inputOpen = false; break; }
				line = line.Trim();
				if (line.Length == 0) continue;
				string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
				if (Host.FrameCount < touchUp && "tap type hold drag".Split(' ').Contains(words[0]))
				{
					held = line;
					waitUntil = touchUp;
					frames = Math.Max(frames, waitUntil);
					continue;
				}
				Console.WriteLine("> " + line);
				switch (words[0])
				{
					case "tap":
						if (Tap(words.Length > 1 ? line.Substring(4).Trim() : "")) frames = Math.Max(frames, touchUp = Host.FrameCount + 2);
						break;
					case "type": if (words.Length > 1) Type(words[1], words.Length > 2 ? words[2] : ""); break;
					case "wait":
						int n;
						if (words.Length > 1 && int.TryParse(words[1], out n))
						{
							waitUntil = Host.FrameCount + n;
							frames = Math.Max(frames, waitUntil);
						}
						break;
					case "hold":
					case "drag":
						GameObject pressed = words.Length > 1 ? Find(words[1]) : null;
						string side = words.Length > 2 ? words[2].Trim() : "";
						Vector2 move = side == "left" ? new Vector2(-40f, 0f) : side == "right" ? new Vector2(40f, 0f)
							: side == "up" ? new Vector2(0f, 100f) : side == "down" ? new Vector2(0f, -100f) : new Vector2(0f, 8f);
						GameObject target = words[0] != "drag" || words.Length < 3 ? null : move.x != 0f || move.y != 8f ? pressed : Find(side);
						int hold;
						if (words[0] == "hold" && words.Length > 2 && int.TryParse(words[2], out hold)) { }
						else hold = 40;
						if (pressed == null || words[0] == "drag" && target == null) break;
						Touch("Press", pressed);
						Host.Touch(TouchPhase.Began);
						waitUntil = Host.FrameCount + hold;
						frames = Math.Max(frames, waitUntil);
						pending = () =>
						{
							if (target != null) Touch("Drag", target);
							if (target != null) Host.Touch(TouchPhase.Moved, move);
							Touch("Release", null);
							Host.Touch(TouchPhase.Ended);
							frames = Math.Max(frames, touchUp = Host.FrameCount + 2);
						};
						break;
					case "back": Host.Key(KeyCode.Escape); break;
					case "scene": PrintScene(); break;
					case "pause": Host.SendApplicationPause(true); break;
					case "resume": Host.SendApplicationPause(false); break;
					case "quit": return 0;
					default: Console.WriteLine("unknown action: " + words[0]); break;
				}
			}
			if (Host.FrameCount >= frames) break;
			Host.RunFrame();
		}
		return 0;
	}

	/// <summary>Reads a terminal in the background, so frames keep running while nobody types.</summary>
	static Func<string> Background()
	{
		BlockingCollection<string> lines = new BlockingCollection<string>();
		Thread t = new Thread(() =>
		{
			string l;
			while ((l = Console.In.ReadLine()) != null) lines.Add(l);
			lines.Add("quit");
		});
		t.IsBackground = true;
		t.Start();
		return () => { string l; return lines.TryTake(out l) ? l : null; };
	}

	static GameObject Find(string name)
	{
		// NAME#N: the Nth active object of that name (the rows of a list made from one prefab share a name).
		int hash = name.LastIndexOf('#'), n;
		GameObject go = hash > 0 && int.TryParse(name.Substring(hash + 1), out n)
			? Host.ActiveObjects().FindAll(o => o.name == name.Substring(0, hash)).ElementAtOrDefault(n - 1)
			: Host.FindActive(name);
		if (go == null) Console.WriteLine("no active object named " + name);
		return go;
	}

	static bool Tap(string name)
	{
		GameObject go = Find(name);
		if (go == null) return false;
		// Input reports the finger down on the next frame and up on the one after.
		Host.Touch(TouchPhase.Began);
		Host.Touch(TouchPhase.Ended);
		// A collider turned off takes no touch (a button the code has disabled).
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled)
		{
			Console.WriteLine(name + " is off: the touch does not reach it");
			return true;
		}
		// A finger goes down and up on it (OnPress, then OnClick) where a UICamera takes touches.
		if (!UICamera.Tap(go)) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		return true;
	}

	/// <summary>A step of a touch held over frames, through NGUI's UICamera (Press, Drag, Release).</summary>
	static void Touch(string step, GameObject go)
	{
		System.Type camera = System.Type.GetType("UICamera, NGUI");
		MethodInfo m = camera.GetMethod(step, BindingFlags.Static | BindingFlags.Public);
		m.Invoke(null, m.GetParameters().Length == 0 ? null : new object[] { go });
	}

	static void Type(string name, string text)
	{
		GameObject go = Find(name);
		if (go == null) return;
		// On a popup list, TEXT is the entry the player picks from it.
		UIPopupList list = go.GetComponent<UIPopupList>();
		if (list != null)
		{
			if (!list.Pick(text)) Console.WriteLine(name + " lists no entry " + text + ": " + string.Join(", ", list.items));
			return;
		}
		Component input = ComponentNamed(go, "UIInput");
		if (input == null)
		{
			go.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
			return;
		}
		PropertyInfo value = input.GetType().GetProperty("value");
		if (value != null) value.SetValue(input, text);
		MethodInfo submit = input.GetType().GetMethod("Submit", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (submit != null) submit.Invoke(input, null);
		else go.SendMessage("OnSubmit", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>The component of that class, or of a class derived from it.</summary>
	static Component ComponentNamed(GameObject go, string typeName)
	{
		foreach (Component c in go.GetComponents<Component>())
			for (System.Type t = c.GetType(); t != null; t = t.BaseType)
				if (t.Name == typeName) return c;
		return null;
	}

	/// <summary>The active objects, with UILabel texts; "(off)": its collider is off, so a tap does not reach it.</summary>
	static void PrintScene()
	{
		Console.WriteLine("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " (frame " + Host.FrameCount + ")");
		foreach (GameObject go in Host.ActiveObjects())
		{
			string line = "  " + Host.PathOf(go);
			Component label = ComponentNamed(go, "UILabel");
			PropertyInfo text = label == null ? null : label.GetType().GetProperty("text");
			if (text != null) line += " \"" + text.GetValue(label) + "\"";
			Collider col = go.GetComponent<Collider>();
			if (col != null && !col.enabled) line += " (off)";
			Console.WriteLine(line);
		}
	}
}
