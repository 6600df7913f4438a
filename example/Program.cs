/*
 * Drives the game from a text console: Main starts a run through Scenes.Start, then passes each
 * line of standard input to Run. Run either advances the engine in fixed 1/60 s frames, sets input
 * state, or calls game components found through Dependencies. The key, mouse and touch commands
 * change Input and then run exactly one frame, so the game sees the change; the hurt, pickup,
 * event, dialog, indicator, move and collide commands run no frame. Show prints a header line and
 * then walks the active scene's root object depth-first through Describe.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using fenladex.input;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Starts the game and plays the host's part: reads one command a line from standard input,
/// runs frames and prints what the game shows. Flags: --touch (a device with touch),
/// --write-maps (MiniMapRenderer.WriteMaps).
/// </summary>
public static class Program
{
	const float FrameTime = 1f / 60f;

	public static void Main(string[] args)
	{
		Scenes.Start(args.Contains("--touch"), args.Contains("--write-maps"));
		string line;
		// The loop ends at the end of input, when ReadLine returns null.
		while ((line = Console.ReadLine()) != null)
		{
			try
			{
				Run(line);
			}
			catch (Exception e)
			{
				// A failing command, such as one with a missing word (an index out of range) or a
				// number that does not parse, prints its error and ends only that command.
				Console.WriteLine("Error: " + e.Message);
			}
		}
	}

	/// <summary> Runs one command: a host action, or a call into the game's public surface. </summary>
	public static void Run(string line)
	{
		var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
		{
			return;
		}
		// Looked up for every command, though only hurt, move and collide use it.
		var car = Dependencies.Get<Player>(true);
		switch (w[0])
		{
			case "frames":
				Frames(int.Parse(w[1]));
				break;
			case "wait":
				// Seconds become whole frames, rounded up, and the 0.001 keeps float error from
				// adding a frame: wait 0.5 gives 0.5 / (1/60), about 30.00001, which ceils to 30
				// rather than 31 once 0.001 is taken off.
				Frames((int)Math.Ceiling(Num(w[1]) / FrameTime - 0.001f));
				break;
			case "key":
				Input.PressKey(Enum.Parse<KeyCode>(w[1]));
				Frames(1);
				break;
			case "click":
				var button = GameObject.Find(w[1]);
				Console.WriteLine(button == null ? "No active object " + w[1] : "Clicked " + w[1]);
				button?.GetComponent<Button>().onClick.Invoke();
				break;
			case "mouse":
				Input.mousePosition = new Vector3(Num(w[1]), Num(w[2]), 0);
				// Without a fourth word the button keeps its current state, so "mouse X Y" alone
				// moves the pointer and drags if the button is already down.
				Input.SetMouseButton(w.Length > 3 ? w[3] == "down" : Input.GetMouseButton(0));
				Frames(1);
				break;
			case "touch":
				// The new touch replaces all earlier ones, with tapCount fixed at 1 and finger id
				// 0 unless a fifth word gives one.
				var touch = new Touch { position = new Vector2(Num(w[1]), Num(w[2])), phase = Enum.Parse<TouchPhase>(w[3]), tapCount = 1, fingerId = w.Length > 4 ? int.Parse(w[4]) : 0 };
				Input.touches = new[] { touch };
				Frames(1);
				break;
			case "hurt":
				car.Hurt(Num(w[1]));
				break;
			case "pickup":
				Dependencies.Get<PickupManager>().CollectPickup();
				break;
			case "event":
				var mevent = new Mevent { Type = Enum.Parse<Mevent.MeventType>(w[1]) };
				// Only LevelComplete carries data: the level name and index from LevelMap, the
				// current level time as the score, and the star count from the second word, which
				// is then required.
				if (mevent.Type == Mevent.MeventType.LevelComplete)
				{
					var levelMap = Dependencies.Get<LevelMap>();
					mevent.LevelComplete = new Mevent.LevelCompleteInfo { LevelName = levelMap.CurrentLevel, LevelIndex = levelMap.CurrentLevelIndex, Score = Dependencies.Get<ScoreManager>().LevelTime, Stars = int.Parse(w[2]) };
				}
				MeventDispatcher<Mevent>.Instance.Dispatch(mevent);
				break;
			case "dialog":
				// Takes the whole rest of the line after the first space, so runs of spaces inside
				// the text survive, which the split would drop.
				var text = line.Substring(line.IndexOf(' ') + 1);
				Dependencies.Get<GenericDialogManager>().AddMessage(text).Done(message => Console.WriteLine("Dialog done: " + message));
				break;
			case "indicator":
				// The second argument is true only when the fourth word is zone.
				GameObject.Find("MiniMap").GetComponent<MiniMap>().CreateIndicator(new Vector3(Num(w[1]), 0, Num(w[2])), w.Length > 3 && w[3] == "zone");
				break;
			case "move":
				car.transform.position = new Vector3(Num(w[1]), 0, Num(w[2]));
				car.transform.eulerAngles = new Vector3(0, w.Length > 3 ? Num(w[3]) : 0, 0);
				break;
			case "collide":
				// Sends OnCollisionEnter to the car's components as a collision would, with the
				// whole speed along x.
				car.gameObject.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(Num(w[1]), 0, 0) });
				break;
			case "show":
				Console.Write(Show());
				break;
			default:
				Console.WriteLine("Commands: frames N, wait SECONDS, key Escape|Space, click NAME, mouse X Y [down|up], touch X Y PHASE [FINGER], hurt N, pickup, event TYPE [STARS], dialog TEXT, indicator X Z [zone], move X Z [YAW], collide SPEED, show");
				break;
		}
	}

	/// <summary>
	/// Parses with the invariant culture, so "0.5" means one half whatever the machine's locale.
	/// </summary>
	static float Num(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// A zero or negative count runs no frame.
	/// </summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.RunFrame(FrameTime);
		}
	}

	/// <summary> The active scene tree with what the game changes; inactive objects are marked off. </summary>
	public static string Show()
	{
		var touches = Dependencies.Get<TouchInput>().Touches.Select(t => t.FingerId + ":" + t.Position + " " + t.Phase + (t.StationaryTapCount > 0 ? " tap" : ""));
		var text = new StringBuilder();
		text.AppendLine("Scene " + SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale + ", low pass " + (Dependencies.Get<MusicPlayer>().LowPassFilter ? "on" : "off") + ", touches [" + string.Join(", ", touches) + "]");
		// The level's content is found by an object named after the scene, as Scenes.BuildLevel
		// names it; a scene with no such object prints only the header.
		var root = GameObject.Find(SceneManager.GetActiveScene().name);
		if (root != null)
		{
			Describe(root.transform, "", text);
		}
		return text.ToString();
	}

	/// <summary>
	/// Writes one line per object, indented two more spaces per level of depth; an object whose own
	/// active flag is off gets [off], and its children are not listed.
	/// </summary>
	static void Describe(Transform t, string indent, StringBuilder text)
	{
		text.Append(indent + t.name);
		if (!t.gameObject.activeSelf)
		{
			text.AppendLine(" [off]");
			return;
		}
		// Position, rotation and scale are printed only when they differ from zero, zero and one
		// by more than 0.001, so untouched transforms stay short.
		if (t.localPosition.magnitude > 0.001f) text.Append(" pos " + t.localPosition);
		if (t.localEulerAngles.magnitude > 0.001f) text.Append(" rot " + t.localEulerAngles);
		if ((t.localScale - Vector3.one).magnitude > 0.001f) text.Append(" scale " + t.localScale);
		// Only text, image colour and fill, group alpha, audio volume and playing state, and
		// buttons are printed; other components add nothing to the line.
		foreach (var c in t.GetComponents<Component>())
		{
			if (c is Text label) text.Append(" \"" + label.text + "\"");
			if (c is Image image) text.Append(" image " + image.color + " fill " + image.fillAmount + (image.enabled ? "" : " hidden"));
			if (c is CanvasGroup group) text.Append(" alpha " + group.alpha);
			if (c is AudioSource audio) text.Append(" volume " + audio.volume + (audio.isPlaying ? " playing" : ""));
			if (c is Button) text.Append(" [button]");
		}
		text.AppendLine();
		for (int i = 0; i < t.childCount; i++)
		{
			Describe(t.GetChild(i), indent + "  ", text);
		}
	}
}
