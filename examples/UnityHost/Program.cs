// The example host: does the part of the Unity engine and the game's scene. It builds the scene's
// two objects, calls Awake and Start on the Game script, then Update once a frame at a fixed 1/30 s,
// feeding touches from commands typed on standard input (screen pixels, y from the top):
//   tap X Y                 a finger lands for one frame and lifts on the next
//   drag X1 Y1 X2 Y2        a finger lands, moves over ten frames and lifts
//   wait SECONDS            frames with no touch
//   quit                    ends the program
// Usage: UnityHost [resources folder] [player prefs file]
using System;
using UnityEngine;

public static class Program
{
	private const float FrameTime = 1.0f / 30.0f;

	private static Game m_Game;
	private static int m_FingerId = 0;

	public static int Main(string[] _args)
	{
		Resources.Folder = _args.Length > 0 ? _args[0] : "Resources";
		PlayerPrefs.FilePath = _args.Length > 1 ? _args[1] : "playerprefs.txt";
		Time.deltaTime = FrameTime;

		new GameObject("Audio").AddComponent<AudioSource>();
		m_Game = new GameObject("Game").AddComponent<Game>();
		m_Game.Awake();
		m_Game.Start();
		Frame();

		string line;
		while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				continue;

			float[] values = new float[words.Length - 1];
			for (int i = 1; i < words.Length; i++)
				values[i - 1] = float.Parse(words[i], System.Globalization.CultureInfo.InvariantCulture);

			switch (words[0])
			{
				case "tap":
					m_FingerId++;
					Frame(Finger(values[0], values[1], TouchPhase.Began));
					Frame(Finger(values[0], values[1], TouchPhase.Ended));
					break;

				case "drag":
					m_FingerId++;
					Frame(Finger(values[0], values[1], TouchPhase.Began));
					for (int step = 1; step <= 10; step++)
						Frame(Finger(values[0] + (values[2] - values[0]) * step / 10, values[1] + (values[3] - values[1]) * step / 10, TouchPhase.Moved));
					Frame(Finger(values[2], values[3], TouchPhase.Ended));
					break;

				case "wait":
					for (int frames = Mathf.RoundToInt(values[0] / FrameTime); frames > 0 && !Application.QuitRequested; frames--)
						Frame();
					break;

				case "quit":
					return 0;

				default:
					Console.WriteLine("unknown command: " + words[0]);
					break;
			}
		}
		return 0;
	}

	private static Touch Finger(float _x, float _y, TouchPhase _phase)
	{
		Touch touch = new Touch();
		touch.fingerId = m_FingerId;
		touch.position = new Vector2(_x, Screen.height - _y);
		touch.phase = _phase;
		return touch;
	}

	private static void Frame(params Touch[] _touches)
	{
		if (Application.QuitRequested)
			return;
		Input.touches = _touches;
		m_Game.Update();
	}
}
