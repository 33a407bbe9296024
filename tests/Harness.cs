using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the example host's part for a test: a fresh scene with the Game script, frames at 1/30 s
/// and touches in screen pixels with y from the top.
/// </summary>
public class Harness
{
	public const float FrameTime = 1.0f / 30.0f;

	public readonly Game Game;
	private int m_FingerId = 0;

	public Harness(int _seed = 1, string _prefs = null)
	{
		string folder = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(folder, "Resources")))
			folder = Path.GetDirectoryName(folder);

		Resources.Folder = Path.Combine(folder, "Resources");
		if (_prefs == null)
		{
			_prefs = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt");
			File.Delete(_prefs);
		}
		PlayerPrefs.FilePath = _prefs;
		Application.QuitRequested = false;
		Screen.width = 1024;
		Screen.height = 768;
		Time.deltaTime = FrameTime;
		UnityEngine.Random.InitState(_seed);
		GameObject.DestroyAll();

		new GameObject("Audio").AddComponent<AudioSource>();
		Game = new GameObject("Game").AddComponent<Game>();
		Game.Awake();
		Game.Start();
		Frame();
	}

	public Game_MainGame Main { get { return Game.MainGame; } }
	public Game_Details Details { get { return Game.MainGame.GameDetails; } }

	public void Frame(params Touch[] _touches)
	{
		Input.touches = _touches;
		Game.Update();
	}

	public void Wait(float _seconds)
	{
		for (int frames = Mathf.RoundToInt(_seconds / FrameTime); frames > 0; frames--)
			Frame();
	}

	/// <summary>
	/// Runs frames until the condition holds; fails after _seconds of game time.
	/// </summary>
	public void WaitFor(Func<bool> _condition, float _seconds = 60.0f)
	{
		for (int frames = Mathf.RoundToInt(_seconds / FrameTime); !_condition(); frames--)
		{
			if (frames <= 0)
				throw new TimeoutException("condition not met within " + _seconds + " s");
			Frame();
		}
	}

	/// <summary>
	/// A finger lands for one frame and lifts on the next.
	/// </summary>
	public void Tap(float _x, float _y)
	{
		m_FingerId++;
		Frame(Finger(_x, _y, TouchPhase.Began));
		Frame(Finger(_x, _y, TouchPhase.Ended));
	}

	public Touch Finger(float _x, float _y, TouchPhase _phase)
	{
		Touch touch = new Touch();
		touch.fingerId = m_FingerId;
		touch.position = new Vector2(_x, Screen.height - _y);
		touch.phase = _phase;
		return touch;
	}

	/// <summary>
	/// What is drawn while _action runs: each draw's screen rectangle, its centre and its colour.
	/// </summary>
	public static List<(Rect Rect, Vector2 Centre, Color Colour)> Draws(Action _action)
	{
		List<(Rect, Vector2, Color)> draws = new List<(Rect, Vector2, Color)>();
		Graphics.Drawn = delegate(Rect r, Texture t, Color c) { draws.Add((r, new Vector2(r.x + r.width / 2, r.y + r.height / 2), c)); };
		try
		{
			_action();
		}
		finally
		{
			Graphics.Drawn = null;
		}
		return draws;
	}

	/// <summary>
	/// From the title: Play, then the level summary's Play once it takes taps, then the countdown.
	/// </summary>
	public void StartSinglePlayer()
	{
		Tap(900, 335);
		Wait(2.1f);
		Tap(711, 580);
		WaitFor(delegate { return Main.State == Game_MainGame._MAINGAME.Playing; });
	}
}
