using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Battle mode: two players on one screen, defenders (holes 0-7) on the right, attackers (8-15)
/// on the left, a tug-of-war bar between them.
/// </summary>
public class BattleTests
{
	private readonly Harness h = new Harness(7);

	private Game_BattleBar Bar { get { return h.Details.BattleMode; } }

	// From the title: Battle mode, then the round summary's Play once it takes taps.
	private void StartBattle()
	{
		h.Tap(900, 428);
		h.Wait(2.1f);
		PlayOnSummary();
	}

	// The round summary's Play (rotated, right of the centre) and Quit buttons act on release.
	private void PlayOnSummary()
	{
		h.Tap(641, 324);
		h.WaitFor(delegate { return h.Main.State == Game_MainGame._MAINGAME.Playing; });
	}

	private void QuitOnSummary()
	{
		h.Tap(637, 500);
		h.Frame();
	}

	// The mole lists are private; they are read only to know where to tap.
	private List<Game_MainGame.MoleData> Moles(bool _defender)
	{
		string name = _defender ? "m_pMolesDefender" : "m_pMolesAttacker";
		return (List<Game_MainGame.MoleData>)typeof(Game_MainGame).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(h.Main);
	}

	private Game_MainGame.MoleData WaitForMole(bool _defender, Predicate<Game_MainGame.MoleData> _kind)
	{
		Game_MainGame.MoleData mole = null;
		h.WaitFor(delegate
		{
			mole = Moles(_defender).Find(delegate(Game_MainGame.MoleData m) { return m.State == Game_MainGame.MoleState.Upright && m.AllowedToBeClicked && _kind(m); });
			return mole != null;
		});
		return mole;
	}

	// An upright mole that one tap kills and that counts for the hitter.
	private Game_MainGame.MoleData WaitForPlainMole(bool _defender)
	{
		return WaitForMole(_defender, delegate(Game_MainGame.MoleData m) { return m.HitPointsLeft == 1 && m.MolePtr.Points > 0 && !m.DoWehaveWhiteFlag; });
	}

	private void Hit(Game_MainGame.MoleData _mole)
	{
		Vector2 at = _mole.BaseGraphic.CompletePosition();
		h.Tap(at.x, at.y);
	}

	// The bar is set one hit short of its end, then a hit through the game ends the round.
	private void WinRound(bool _defender)
	{
		Bar.BarPosition = _defender ? 151 : -151;
		Hit(WaitForPlainMole(_defender));
		h.WaitFor(delegate { return h.Main.State == Game_MainGame._MAINGAME.SummaryScreen; });
		h.Wait(2.1f);
	}

	[Fact]
	public void BothSidesMolesRiseOnTheirOwnHalfEachOnItsTimer()
	{
		StartBattle();
		Game_MainGame.MoleData defender = WaitForPlainMole(true);
		Game_MainGame.MoleData attacker = WaitForPlainMole(false);

		Assert.InRange(defender.ID, 0, 7);
		Assert.True(defender.BaseGraphic.CompletePosition().x > 667);
		Assert.InRange(attacker.ID, 8, 15);
		Assert.True(attacker.BaseGraphic.CompletePosition().x < 368);

		// A kill sends that side's next mole at once; the other side's timer runs on.
		float attackerTimer = h.Details.TimerTillNextMoleAttacker;
		Hit(defender);
		Assert.Equal(0.0f, h.Details.TimerTillNextMole);
		Assert.True(h.Details.TimerTillNextMoleAttacker > 0.0f && h.Details.TimerTillNextMoleAttacker < attackerTimer);
		h.Frame();
		Assert.Contains(Moles(true), delegate(Game_MainGame.MoleData m) { return m != defender && m.State == Game_MainGame.MoleState.GoingUp && m.BaseGraphic.GetAnimType(enums._TRANSFORM.Position).m_Transform.TimeThroughAnim < 50.0; });
	}

	[Fact]
	public void HitsPushTheBarTowardsTheOtherSide()
	{
		StartBattle();
		Hit(WaitForPlainMole(true));
		Assert.Equal(3, Bar.BarPosition);
		Hit(WaitForPlainMole(false));
		Assert.Equal(0, Bar.BarPosition);
	}

	[Fact]
	public void TwoPlayersHitInTheSameFrame()
	{
		StartBattle();
		Game_MainGame.MoleData defender = WaitForPlainMole(true);
		Game_MainGame.MoleData attacker = WaitForPlainMole(false);
		Vector2 d = defender.BaseGraphic.CompletePosition();
		Vector2 a = attacker.BaseGraphic.CompletePosition();
		Touch right = h.Finger(d.x, d.y, TouchPhase.Began);
		Touch left = h.Finger(a.x, a.y, TouchPhase.Began);
		left.fingerId = right.fingerId + 100;

		h.Frame(right, left);
		right.phase = TouchPhase.Ended;
		left.phase = TouchPhase.Ended;
		h.Frame(right, left);

		Assert.False(defender.AllowedToBeClicked);
		Assert.False(attacker.AllowedToBeClicked);
		Assert.Equal(0, Bar.BarPosition);
	}

	[Fact]
	public void AMissPushesTheBarOnceAgainstTheMisserAndTheCentralBandIsIgnored()
	{
		StartBattle();
		h.Tap(512, 384);
		Assert.Equal(0, Bar.BarPosition);
		h.Tap(900, 740);
		Assert.Equal(-2, Bar.BarPosition);
		h.Tap(120, 740);
		Assert.Equal(0, Bar.BarPosition);
	}

	[Fact]
	public void MedicAndWhiteFlagHitsPushTheBarAgainstTheHitter()
	{
		StartBattle();
		h.Details.Level = 2;

		Hit(WaitForMole(true, delegate(Game_MainGame.MoleData m) { return m.MolePtr.Name == "medic"; }));
		Assert.True(Bar.BarPosition < 0);

		int before = Bar.BarPosition;
		Hit(WaitForMole(true, delegate(Game_MainGame.MoleData m) { return m.DoWehaveWhiteFlag; }));
		Assert.True(Bar.BarPosition < before);
	}

	[Fact]
	public void RoundWonAtTheBarsEndShowsSummaryWhoseSliderFollowsADragAndPlayStartsTheNextRound()
	{
		StartBattle();
		WinRound(true);
		Assert.Equal(1, Bar.DefenderRoundCount);
		Assert.Equal(1, Bar.RoundCounter);

		h.Frame(h.Finger(502, 514, TouchPhase.Began));
		for (int y = 474; y >= 314; y -= 40)
			h.Frame(h.Finger(502, y, TouchPhase.Moved));
		h.Frame(h.Finger(502, 314, TouchPhase.Ended));
		h.Frame();
		Assert.Equal(Game_MainGame._MAINGAME.SummaryScreen, h.Main.State);

		// Play reads the level from where the slider button was left: 30 at the top, 0 at the bottom.
		PlayOnSummary();
		Assert.Equal(22, h.Details.Level);
		Assert.Equal(1, Bar.RoundCounter);
	}

	[Fact]
	public void TheSideBehindStartsTheNextRoundAhead()
	{
		StartBattle();
		Hit(WaitForPlainMole(true));
		Hit(WaitForPlainMole(true));
		WinRound(true);
		PlayOnSummary();
		Assert.True(Bar.BarPosition < 0);
	}

	[Fact]
	public void TheMatchIsWonAtFiveRounds()
	{
		StartBattle();
		Bar.AttackerRoundCount = 3;
		Bar.RoundCounter = 3;
		WinRound(false);
		PlayOnSummary();
		Assert.Equal(4, Bar.AttackerRoundCount);

		WinRound(false);
		Assert.Equal(5, Bar.AttackerRoundCount);
		PlayOnSummary();
		Assert.Equal(0, Bar.AttackerRoundCount);
		Assert.Equal(0, Bar.DefenderRoundCount);
		Assert.Equal(0, Bar.RoundCounter);
	}

	[Fact]
	public void AnAttackerGunnerLeftStandingCostsTheAttackerALifeAndTheLastLifeEndsTheMatch()
	{
		StartBattle();
		h.Details.Level = 5;
		h.Details.LivesAttacker = 1;
		h.Details.LivesDefender = 9;

		h.WaitFor(delegate { return h.Details.LivesAttacker == 0; });
		h.WaitFor(delegate { return h.Main.State == Game_MainGame._MAINGAME.SummaryScreen; });
		// A finished match takes Play at once and starts a new one with full lives.
		h.Frame();
		PlayOnSummary();
		Assert.Equal(3, h.Details.LivesAttacker);
		Assert.Equal(3, h.Details.LivesDefender);
		Assert.Equal(0, Bar.RoundCounter);
	}

	[Fact]
	public void QuitFromTheRoundSummaryGoesBackToTheTitle()
	{
		StartBattle();
		WinRound(false);
		QuitOnSummary();
		Assert.Equal(Game._STATE.Title, h.Game.State);
		Assert.Equal(0, h.Game.Title.State);

		StartBattle();
		Assert.Equal(Game_MainGame._GAMETYPE.BattleMode, h.Main.GameType);
		Assert.Equal(0, Bar.RoundCounter);
	}
}
