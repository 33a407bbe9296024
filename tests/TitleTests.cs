using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The title side: menu, music and smoke, high scores, help pages, exit, and the name entry
/// after a game over.
/// </summary>
public class TitleTests
{
	// Name-entry keys as Game_KeyboardEntry lays them out: nine to a row, 90 apart.
	private static void TypeLetter(Harness _h, char _letter)
	{
		int key = _letter - 'A';
		_h.Tap(147 + (key % 9) * 90, 375 + (key / 9) * 90);
	}

	private static void TapDone(Harness _h)
	{
		_h.Tap(632, 630);
		_h.Frame();
	}

	// Plays a level with one life left and the given score, lets it run out, and takes the
	// game-over summary's Play: the title then opens the name entry.
	private static void GameOver(Harness _h, int _score)
	{
		_h.StartSinglePlayer();
		_h.Details.LivesDefender = 1;
		_h.Details.Score = _score;
		_h.WaitFor(delegate { return _h.Main.State == Game_MainGame._MAINGAME.SummaryScreen; }, 120.0f);
		_h.Wait(2.1f);
		_h.Tap(711, 580);
		_h.Wait(2 * Harness.FrameTime);
	}

	// The help page on screen: the index, among the full-screen page draws, of the one at x 0.
	private static int HelpPage(Harness _h)
	{
		var pages = Harness.Draws(delegate { _h.Frame(); }).FindAll(d => d.Rect.width == 1024 && d.Rect.height == 768);
		return pages.FindIndex(d => Mathf.Abs(d.Rect.x) < 1);
	}

	[Fact]
	public void StartShowsMenuWithLoopingMusicAndSmoke()
	{
		Harness h = new Harness();
		AudioSource music = GameObject.Find("Audio").audio;
		// Smoke: faint (alpha at most 0.3), rising from (190, 197).
		int smoke = Harness.Draws(delegate { h.Wait(1.0f); }).FindAll(d => d.Colour.a <= 0.3f && Mathf.Abs(d.Centre.x - 190) < 30 && d.Centre.y < 200).Count;

		Assert.Equal(0, h.Game.Title.State);
		Assert.True(music.isPlaying);
		Assert.True(music.loop);
		Assert.Equal(10 * 30, smoke);
	}

	[Fact]
	public void HighScoresAndBackReturnToMenu()
	{
		Harness h = new Harness();
		h.Tap(903, 614);
		Assert.Equal(1, h.Game.Title.State);
		Assert.False(h.Game.Title.HighScore.EnabledPlayAgainButton);

		h.Tap(577, 696);
		Assert.Equal(0, h.Game.Title.State);
	}

	[Fact]
	public void HelpPagesTurnOnReleaseAndMenuReturns()
	{
		Harness h = new Harness();
		h.Tap(903, 707);
		Assert.Equal(2, h.Game.Title.State);
		h.Wait(0.5f);
		Assert.Equal(0, HelpPage(h));

		// No previous page before the first; next waits for the finger to lift (HelpPage's frame).
		h.Tap(119, 713);
		h.Wait(0.6f);
		Assert.Equal(0, HelpPage(h));
		h.Frame(h.Finger(903, 713, TouchPhase.Began));
		for (int i = 0; i < 18; i++)
			h.Frame(h.Finger(903, 713, TouchPhase.Stationary));
		Assert.Equal(0, HelpPage(h));
		h.Wait(0.6f);
		Assert.Equal(1, HelpPage(h));

		h.Tap(903, 713);
		h.Wait(0.6f);
		Assert.Equal(2, HelpPage(h));

		h.Tap(119, 713);
		h.Wait(0.6f);
		Assert.Equal(1, HelpPage(h));

		h.Tap(303, 713);
		h.Frame();
		Assert.Equal(0, h.Game.Title.State);
	}

	[Fact]
	public void ExitEndsTheProgram()
	{
		Harness h = new Harness();
		h.Tap(903, 50);
		Assert.True(Application.QuitRequested);
	}

	[Fact]
	public void GameOverHighScoreTakesNameAndPlayAgain()
	{
		string prefs = Path.GetTempFileName();
		Harness h = new Harness(1, prefs);
		GameOver(h, 2010);

		Game_HighScore table = h.Game.Title.HighScore;
		Assert.True(h.Game.KeyboardEntry.Showing);
		Assert.Equal(3, h.Game.Title.State);
		int score = h.Game.Title.StoreHighscoreData.Score;
		Game_HighScore.HighScoreData row = table.HighScoreDataPtr.Find(delegate(Game_HighScore.HighScoreData _d) { return _d.Score == score; });
		Assert.Equal(string.Empty, row.Name);

		TypeLetter(h, 'T');
		TypeLetter(h, 'O');
		TypeLetter(h, 'M');
		TapDone(h);

		Assert.Equal("TOM", row.Name);
		Assert.False(h.Game.KeyboardEntry.Showing);
		Assert.Equal(1, h.Game.Title.State);
		Assert.True(table.EnabledPlayAgainButton);
		int index = table.HighScoreDataPtr.IndexOf(row);
		Assert.Equal("TOM", PlayerPrefs.GetString("Name" + index));
		Assert.Equal(score, PlayerPrefs.GetInt("Score" + index));

		h.Tap(747, 696);
		h.Frame();
		Assert.Equal(Game._STATE.MainGame, h.Game.State);
		Assert.Equal(Game_MainGame._MAINGAME.SummaryScreen, h.Main.State);
		Assert.Equal(0, h.Details.Score);

		// The program started again reads the name back.
		Harness again = new Harness(1, prefs);
		Assert.Equal("TOM", again.Game.Title.HighScore.HighScoreDataPtr[index].Name);
		File.Delete(prefs);
	}

	[Fact]
	public void NameEntryNeedsALetterTakesAtMostEightAndDeletesTheLast()
	{
		Harness h = new Harness();
		GameOver(h, 100000);
		Game_HighScore.HighScoreData top = h.Game.Title.HighScore.HighScoreDataPtr[9];

		// Neither done with no letters nor the table's disabled Back leaves the page.
		TapDone(h);
		h.Tap(577, 696);
		h.Frame();
		Assert.True(h.Game.KeyboardEntry.Showing);
		Assert.Equal(3, h.Game.Title.State);

		foreach (char letter in "ABCDEFGHI")
			TypeLetter(h, letter);
		Assert.Equal("ABCDEFGH", top.Name);
		h.Tap(392, 630);
		TypeLetter(h, 'Z');
		TapDone(h);
		Assert.Equal("ABCDEFGZ", top.Name);
		Assert.Equal(1, h.Game.Title.State);
	}

	[Fact]
	public void ClearHighScoresEmptiesTableAndSavedValues()
	{
		string prefs = Path.GetTempFileName();
		Harness h = new Harness(1, prefs);
		h.Tap(32, 32);
		foreach (Game_HighScore.HighScoreData row in h.Game.Title.HighScore.HighScoreDataPtr)
			Assert.Equal(0, row.Score);

		// Saved: the program started again loads the empty table, not the built-in one.
		Harness again = new Harness(1, prefs);
		foreach (Game_HighScore.HighScoreData row in again.Game.Title.HighScore.HighScoreDataPtr)
			Assert.Equal(0, row.Score);

		// The cleared rows hide their rank badge; a new score of 500 or more shows it again.
		Assert.False(again.Game.Title.HighScore.HighScoreDataPtr[9].Rank.Visible);
		GameOver(again, 2010);
		Assert.True(again.Game.Title.HighScore.HighScoreDataPtr[9].Rank.Visible);
		File.Delete(prefs);
	}
}
