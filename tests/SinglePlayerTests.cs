/*
 * Plays single-player through the Harness as a user would, with taps at screen points, frames of
 * time and waits on game state. The holes come from the main game's private list by reflection. A
 * tap on a mole goes to that hole's hotspot, derived from level 0's layout. Tests that need one
 * mole type rewrite level 0's mole table before StartSinglePlayer loads it. Helpers wait for a
 * mole in a given state, hit every mole until play ends, and take the summary's Play to the next
 * round.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Single-player play as a user taps it: scoring, level passed and failed, game over, the special
/// moles, pause, quit and resume.
/// </summary>
public class SinglePlayerTests
{
	/// <summary>
	/// A ground point away from the holes, where a tap counts as a miss.
	/// </summary>
	private static readonly Vector2 Ground = new Vector2(512, 740);

	// The holes are private to the main game; nothing public lists them.
	private static List<Game_MainGame.MoleData> Moles(Harness _h)
	{
		// Looked up by name, so renaming the field breaks these helpers at run time, not at
		// compile time.
		FieldInfo field = typeof(Game_MainGame).GetField("m_pMolesDefender", BindingFlags.NonPublic | BindingFlags.Instance);
		return (List<Game_MainGame.MoleData>)field.GetValue(_h.Main);
	}

	// The middle of the hole's hotspot as LoadLevel builds it, in screen pixels from the top.
	private static Vector2 HoleTap(Harness _h, int _id)
	{
		Game_Data.LayoutItem item = _h.Game.GameData.LevelLayoutID(0).Items[_id];
		// Raises the layout position by 490 times the hole's scale, then moves 10 down: a hole at
		// y 700 with scale 0.5 is tapped at 700 - 245 + 10 = 465.
		return new Vector2(item.Position.x, item.Position.y - 490.0f * (float)item.Scale + 10.0f);
	}

	private static void TapHole(Harness _h, Game_MainGame.MoleData _mole)
	{
		Vector2 p = HoleTap(_h, _mole.ID);
		_h.Tap(p.x, p.y);
	}

	private static Game_MainGame.MoleData WaitForMole(Harness _h, string _name, Game_MainGame.MoleState _state)
	{
		// The mole must also allow clicks, or a tap in the right state would not count.
		Predicate<Game_MainGame.MoleData> match = delegate(Game_MainGame.MoleData m) { return m.MolePtr.Name == _name && m.State == _state && m.AllowedToBeClicked; };
		_h.WaitFor(delegate { return Moles(_h).Exists(match); });
		return Moles(_h).Find(match);
	}

	// The first level then brings only this mole type.
	private static void Only(Harness _h, string _name)
	{
		List<Game_Data.LevelMoleData> moles = _h.Game.GameData.LevelDataID(0).PercentageMoleData;
		// Edits the loaded level data in place, so it must run before StartSinglePlayer; at 100
		// percent this type is the only choice.
		moles.Clear();
		Game_Data.LevelMoleData mole = new Game_Data.LevelMoleData();
		mole.Name = _name;
		mole.Percentage = 100;
		moles.Add(mole);
	}

	// Taps every mole that is up until the level's time runs out.
	private static void HitAll(Harness _h)
	{
		// One tap per clickable mole found, otherwise one frame, until play leaves Playing.
		while (_h.Main.State == Game_MainGame._MAINGAME.Playing)
		{
			Game_MainGame.MoleData mole = Moles(_h).Find(delegate(Game_MainGame.MoleData m) { return m.AllowedToBeClicked && (m.State == Game_MainGame.MoleState.Upright || m.State == Game_MainGame.MoleState.GoingUp || m.State == Game_MainGame.MoleState.ThrowingHat); });
			if (mole != null)
				TapHole(_h, mole);
			else
				_h.Frame();
		}
	}

	private static void WaitForSummaryAndPlay(Harness _h)
	{
		_h.WaitFor(delegate { return _h.Main.State == Game_MainGame._MAINGAME.SummaryScreen; });
		_h.Wait(2.1f);
		_h.Tap(711, 580);
		_h.WaitFor(delegate { return _h.Main.State == Game_MainGame._MAINGAME.Playing; });
	}

	[Fact]
	public void TapOnAnUpMoleScoresOnceAndATapOnGroundCostsFivePointsAndAQuarterSecond()
	{
		Harness h = new Harness(3);
		// The title tap at (900, 335) leads to the single-player summary.
		h.Tap(900, 335);
		h.Wait(1.0f);
		// The summary's Play takes no taps in its first 2 s.
		h.Tap(711, 580);
		h.Frame();
		Assert.Equal(Game_MainGame._MAINGAME.SummaryScreen, h.Main.State);
		h.Wait(1.1f);
		h.Tap(711, 580);
		h.WaitFor(delegate { return h.Main.State == Game_MainGame._MAINGAME.CountDownTimer; }, 0.2f);
		// The 3 s countdown keeps every mole down.
		h.Wait(3.0f);
		Assert.True(Moles(h).TrueForAll(delegate(Game_MainGame.MoleData m) { return m.State == Game_MainGame.MoleState.Static; }));
		h.WaitFor(delegate { return h.Main.State == Game_MainGame._MAINGAME.Playing; }, 0.5f);
		Game_MainGame.MoleData mole = WaitForMole(h, "softhat", Game_MainGame.MoleState.Upright);

		// A finger that lands on the mole and stays there for a while.
		Vector2 p = HoleTap(h, mole.ID);
		// A finger held for ten frames between landing and lifting still scores once: 5 points.
		h.Frame(h.Finger(p.x, p.y, TouchPhase.Began));
		for (int i = 0; i < 10; i++)
			h.Frame(h.Finger(p.x, p.y, TouchPhase.Stationary));
		h.Frame(h.Finger(p.x, p.y, TouchPhase.Ended));
		h.Frame();
		Assert.Equal(5, h.Details.Score);
		Assert.Equal(1, h.Details.MolesClicked);

		double time = h.Details.LevelBar.TimeLeft;
		h.Tap(Ground.x, Ground.y);
		Assert.Equal(0, h.Details.Score);
		Assert.Equal(1, h.Details.MolesMissed);
		// The ground tap costs the 5 points, one miss and 0.25 s, on top of the tap's own two
		// frames.
		Assert.Equal(time - 0.25 - 2 * Harness.FrameTime, h.Details.LevelBar.TimeLeft, 3);

		// With every hole taken no mole rises, and none is counted towards the target bar.
		foreach (Game_MainGame.MoleData m in Moles(h))
		{
			m.BaseGraphic.DeleteAnims();
			m.State = Game_MainGame.MoleState.Upright;
		}
		int count = h.Details.LevelMoleCount;
		h.Wait(2.5f);
		Assert.Equal(count, h.Details.LevelMoleCount);
	}

	[Fact]
	public void MultiHitMoleShowsStarsUntilItsLastHit()
	{
		Harness h = new Harness(3);
		Only(h, "Doublehit");
		h.StartSinglePlayer();
		Game_MainGame.MoleData mole = WaitForMole(h, "doublehit", Game_MainGame.MoleState.Upright);

		// The first of the two hits only shows stars; the second scores 10 and hides them.
		TapHole(h, mole);
		Assert.True(mole.StarsOverlay.Visible);
		Assert.Equal(0, h.Details.Score);

		TapHole(h, mole);
		Assert.False(mole.StarsOverlay.Visible);
		Assert.Equal(10, h.Details.Score);
	}

	[Fact]
	public void WhiteFlagAndMedicTakeTheirPointsAway()
	{
		Harness h = new Harness(3);
		// At 100 percent every mole carries a white flag, and hitting one costs 5 of the preset
		// 100.
		h.Game.GameData.LevelDataID(0).Timings.WhiteFlagPercentage = 100;
		h.StartSinglePlayer();
		h.Details.Score = 100;
		Game_MainGame.MoleData mole = WaitForMole(h, "softhat", Game_MainGame.MoleState.Upright);
		Assert.True(mole.DoWehaveWhiteFlag);
		TapHole(h, mole);
		Assert.Equal(95, h.Details.Score);
		Assert.Equal(1, h.Main.WhiteFlagsHits);

		h = new Harness(3);
		Only(h, "Medic");
		h.StartSinglePlayer();
		h.Details.Score = 100;
		TapHole(h, WaitForMole(h, "medic", Game_MainGame.MoleState.Upright));
		// A medic hit costs 25 and is counted apart from misses.
		Assert.Equal(75, h.Details.Score);
		Assert.Equal(1, h.Main.MedicsHit);
	}

	[Fact]
	public void LevelPassedShowsTheBannerAndSummaryAndPlayGoesToTheNextLevel()
	{
		Harness h = new Harness(3);
		h.StartSinglePlayer();
		HitAll(h);
		Assert.True(h.Details.LevelCompleted);
		h.WaitFor(delegate { return h.Main.State == Game_MainGame._MAINGAME.CompletedPassed; }, 0.1f);

		// The summary counts the speed, accuracy and bully beef bonuses into the score over 2 s.
		int score = h.Details.Score;
		h.WaitFor(delegate { return h.Main.State == Game_MainGame._MAINGAME.SummaryScreen; });
		// Medic and white flag hits count as misses for the accuracy bonus of 200 less 10 a miss,
		// never below 0: 3 misses give 170.
		int misses = h.Details.MolesMissed + h.Main.MedicsHit + h.Main.WhiteFlagsHits;
		int bonus = h.Details.SpeedScore + Math.Max(0, 200 - misses * 10) + h.Details.BonusScore;
		var drawn = Harness.Draws(delegate { h.Wait(2.1f); });
		Assert.Equal(score + bonus, h.Details.Score);
		Assert.True(drawn.Exists(d => (d.Centre - new Vector2(488, 290)).magnitude < 0.5f && d.Rect.width > 0), "the rank badge is drawn");

		h.Tap(711, 580);
		h.WaitFor(delegate { return h.Main.State == Game_MainGame._MAINGAME.Playing; });
		// Play goes on to level index 1 and keeps the score.
		Assert.Equal(1, h.Details.Level);
		Assert.Equal(score + bonus, h.Details.Score);
	}

	[Fact]
	public void LevelFailedCostsALifeAndReplaysTheLevelAndTheLastLifeStartsAgain()
	{
		Harness h = new Harness(3);
		h.StartSinglePlayer();
		// With no taps the level fails, one life goes, and Play replays the same level.
		h.WaitFor(delegate { return h.Main.State == Game_MainGame._MAINGAME.CompletedFailedMessage; });
		Assert.False(h.Details.LevelCompleted);
		Assert.Equal(2, h.Details.LivesDefender);
		WaitForSummaryAndPlay(h);
		Assert.Equal(0, h.Details.Level);
		Assert.Equal(2, h.Details.LivesDefender);

		// The last life lost with a score outside the table: Play starts a new game.
		h.Details.LivesDefender = 1;
		// The last life gives CompletedFailed with lives at 0, not the failed message.
		h.WaitFor(delegate { return h.Main.State == Game_MainGame._MAINGAME.CompletedFailed; });
		Assert.Equal(0, h.Details.LivesDefender);
		WaitForSummaryAndPlay(h);
		Assert.Equal(0, h.Details.Level);
		Assert.Equal(3, h.Details.LivesDefender);
		Assert.Equal(Game._STATE.MainGame, h.Game.State);
	}

	[Fact]
	public void GameOverWithATableScoreHandsOverToTheTitleNameEntry()
	{
		Harness h = new Harness(3);
		h.StartSinglePlayer();
		HitAll(h);
		WaitForSummaryAndPlay(h);
		// One passed level gives a score the table takes.
		Assert.True(h.Game.Title.HighScore.IsScoreWithinList(h.Details.Score));

		h.Details.LivesDefender = 1;
		h.WaitFor(delegate { return h.Main.State == Game_MainGame._MAINGAME.CompletedFailed; });
		h.WaitFor(delegate { return h.Main.State == Game_MainGame._MAINGAME.SummaryScreen; });
		h.Wait(2.1f);
		int score = h.Details.Score;
		h.Tap(711, 580);
		h.Frame();
		// Play on that game over goes to the title. A frame later the name entry is open on title
		// state 3, with a row for the score at level 1.
		Assert.Equal(Game._STATE.Title, h.Game.State);
		h.Frame();
		Assert.True(h.Game.KeyboardEntry.Showing);
		Assert.Equal(3, h.Game.Title.State);
		Assert.Contains(h.Game.Title.HighScore.HighScoreDataPtr, delegate(Game_HighScore.HighScoreData d) { return d.Score == score && d.Level == 1; });
	}

	[Fact]
	public void GunnerNotHitFiresWithSmokeAndCostsALifeButAKilledGunnerDoesNot()
	{
		Harness h = new Harness(3);
		Only(h, "Gunner");
		h.StartSinglePlayer();
		Game_MainGame.MoleData killed = WaitForMole(h, "gunner", Game_MainGame.MoleState.Upright);
		// Two hits kill a gunner, for 50.
		TapHole(h, killed);
		TapHole(h, killed);
		Assert.Equal(50, h.Details.Score);

		Game_MainGame.MoleData gunner = WaitForMole(h, "gunner", Game_MainGame.MoleState.Upright);
		// A gunner left alone fires, drawing smoke at its hole and costing a life; the killed one
		// never fired.
		h.WaitFor(delegate { return gunner.FiredGun; });
		Assert.True(SmokeDrawnAtHole(h, gunner.ID) >= 10);
		Assert.Equal(2, h.Details.LivesDefender);
		Assert.False(killed.FiredGun);
	}

	// The draws of one frame centred within 5 pixels of the hole's smoke spot.
	private static int SmokeDrawnAtHole(Harness _h, int _id)
	{
		// Smoke spots in screen pixels, indexed by hole ID 0 to 7.
		Vector2[] spots = { new Vector2(178, 638), new Vector2(512, 638), new Vector2(850, 638), new Vector2(362, 490), new Vector2(670, 490), new Vector2(226, 389), new Vector2(514, 389), new Vector2(808, 389) };
		return Harness.Draws(delegate { _h.Frame(); }).FindAll(d => (d.Centre - spots[_id]).magnitude < 5).Count;
	}

	[Fact]
	public void HattedGeneralHitThrowsHisHatAndATapOnItStartsTheFrenzyWaves()
	{
		Harness h = new Harness(3);
		Only(h, "General");
		h.StartSinglePlayer();
		Game_MainGame.MoleData general = WaitForMole(h, "general", Game_MainGame.MoleState.Upright);
		Assert.True(general.HatGraphic.Visible);
		// The hatted general scores 100 and throws his hat within a second.
		TapHole(h, general);
		Assert.Equal(100, h.Details.Score);
		h.WaitFor(delegate { return general.State == Game_MainGame.MoleState.ThrowingHat; }, 1);

		// A tap on the thrown hat starts the waves: within 3 s every hole holds a moving bonus
		// mole.
		TapHole(h, general);
		Assert.True(h.Main.RunningWaveBonus);
		double time = h.Details.LevelBar.TimeLeft;
		h.WaitFor(delegate { return Moles(h).TrueForAll(delegate(Game_MainGame.MoleData m) { return m.BonusMole && m.State != Game_MainGame.MoleState.Static; }); }, 3);
		h.WaitFor(delegate { return !h.Main.RunningWaveBonus; }, 20);
		// The level's time stood still through the waves; it runs again from the frame they end.
		Assert.Equal(time - Harness.FrameTime, h.Details.LevelBar.TimeLeft, 3);
		h.Wait(0.5f);
		Assert.True(h.Details.LevelBar.TimeLeft < time);
	}

	[Fact]
	public void HatThrowNotTappedEndsAndFreesTheHole()
	{
		Harness h = new Harness(3);
		Only(h, "General");
		h.StartSinglePlayer();
		Game_MainGame.MoleData general = WaitForMole(h, "general", Game_MainGame.MoleState.Upright);
		TapHole(h, general);
		h.WaitFor(delegate { return general.State == Game_MainGame.MoleState.ThrowingHat; }, 1);
		// Left alone, the throw ends within 2 s and no waves start.
		h.WaitFor(delegate { return general.State != Game_MainGame.MoleState.ThrowingHat; }, 2);
		Assert.False(h.Main.RunningWaveBonus);
	}

	[Fact]
	public void SupplyDropTappedUnderThreeLivesGivesALife()
	{
		Harness h = new Harness(3);
		Only(h, "Parachute");
		h.StartSinglePlayer();
		h.Details.LivesDefender = 2;
		Game_MainGame.MoleData drop = WaitForMole(h, "parachute", Game_MainGame.MoleState.GoingUp);
		// The supply drop is tapped on its graphic's centre, not the hole hotspot, and lifts lives
		// from 2 to 3.
		Vector2 centre = drop.BaseGraphic.CenterPoint();
		h.Tap(centre.x, centre.y);
		Assert.Equal(3, h.Details.LivesDefender);
	}

	[Fact]
	public void BullyBeefGivesBonusPoints()
	{
		Harness h = new Harness(3);
		Only(h, "Bullybeef");
		h.StartSinglePlayer();
		Game_MainGame.MoleData beef = WaitForMole(h, "bullybeef", Game_MainGame.MoleState.GoingUp);
		TapHole(h, beef);
		// Bully beef adds to BonusScore, which the summary later adds to the score, and shows the
		// split graphic.
		Assert.Equal(50, h.Details.BonusScore);
		Assert.True(beef.SplitLeft.Visible);
	}

	[Fact]
	public void PauseFreezesPlayAndQuitStoresTheResumeSlotThatResumeStartsOnce()
	{
		Harness h = new Harness(3);
		// Before any quit, a tap at the resume button's spot leaves the game on the title.
		h.Tap(900, 521);
		Assert.Equal(Game._STATE.Title, h.Game.State);
		h.StartSinglePlayer();
		HitAll(h);
		WaitForSummaryAndPlay(h);
		h.Details.LivesDefender = 2;
		h.Wait(1.0f);

		// Quit does nothing while playing.
		h.Tap(64, 268);
		Assert.Equal(Game_MainGame._MAINGAME.Playing, h.Main.State);

		// The pause button's own taps are no misses.
		int missed = h.Details.MolesMissed;
		h.Tap(65, 150);
		Assert.True(h.Details.PlayPauseMenu.IsPaused);
		double time = h.Details.LevelBar.TimeLeft;
		// Pause must freeze both the level time and every mole's offset through the second that
		// follows.
		List<Vector2> offsets = Moles(h).ConvertAll(delegate(Game_MainGame.MoleData m) { return m.BaseGraphic.m_TransformOffset; });
		h.Wait(1.0f);
		Assert.Equal(time, h.Details.LevelBar.TimeLeft);
		Assert.Equal(offsets, Moles(h).ConvertAll(delegate(Game_MainGame.MoleData m) { return m.BaseGraphic.m_TransformOffset; }));
		h.Tap(65, 150);
		Assert.False(h.Details.PlayPauseMenu.IsPaused);
		Assert.Equal(missed, h.Details.MolesMissed);
		h.Wait(0.5f);
		Assert.True(h.Details.LevelBar.TimeLeft < time);

		h.Tap(65, 150);
		h.Wait(0.5f);
		int score = h.Details.Score;
		// Quit while paused stores level 1, the score and 2 lives in PlayerPrefs and returns to
		// title menu state 0.
		h.Tap(64, 268);
		Assert.Equal(Game._STATE.Title, h.Game.State);
		Assert.Equal(0, h.Game.Title.State);
		Assert.Equal(1, PlayerPrefs.GetInt("ResumeLevel"));
		Assert.Equal(score, PlayerPrefs.GetInt("ResumeScore"));
		Assert.Equal(2, PlayerPrefs.GetInt("ResumeLives"));

		h.Frame();
		// Resume restores that slot through the summary.
		h.Tap(900, 521);
		WaitForSummaryAndPlay(h);
		Assert.Equal(1, h.Details.Level);
		Assert.Equal(score, h.Details.Score);
		Assert.Equal(2, h.Details.LivesDefender);

		// Play after a resumed game starts a new game, not the old slot again.
		h.Tap(65, 150);
		h.Wait(0.5f);
		h.Tap(64, 268);
		h.Frame();
		h.StartSinglePlayer();
		Assert.Equal(0, h.Details.Level);
		Assert.Equal(0, h.Details.Score);
		Assert.Equal(3, h.Details.LivesDefender);
	}
}
