/*
 * Runs a two-player tug-of-war: a signed bar position that defender kills push up and attacker
 * kills push down, drawn as two opposing vertical level bars with round medals, lives digits and a
 * marker. Initialise must run first, because it fills each side's five round-flag sprites and sets
 * up the bars that every other method uses. WeHaveHitSomething moves the position and, once it
 * crosses ±153 scaled units, calls UpdateRoundMarkers on the game's BattleMode bar and marks the
 * main game Completed. UpdateRoundMarkers awards the round by the sign of the position, then
 * CalcNewHandicap turns the round's hit-count gap into the start offset that ResetBattleModeData
 * applies.
 */
using System;
using Graph;
using UnityEngine;

public class Game_BattleBar
{
	public int AttackerRoundCount
	{
		get
		{
			return this.m_AttackerRoundCount;
		}
		set
		{
			this.m_AttackerRoundCount = value;
		}
	}

	public int DefenderRoundCount
	{
		get
		{
			return this.m_DefenderRoundCount;
		}
		set
		{
			this.m_DefenderRoundCount = value;
		}
	}

	/// <summary>
	/// Signed tug position where zero is the centre, positive favours the defender and negative the
	/// attacker; the marker and the round award both count zero as the defender's.
	/// </summary>
	public int BarPosition
	{
		get
		{
			return this.m_BarPosition;
		}
		set
		{
			this.m_BarPosition = value;
		}
	}

	/// <summary>
	/// Start position for each round, carried between rounds and clamped to -95..95 by
	/// CalcNewHandicap; Initialise reads it but does not reset it.
	/// </summary>
	public int BarPositionHandicapOffset
	{
		get
		{
			return this.m_BarPositionHandicapOffset;
		}
		set
		{
			this.m_BarPositionHandicapOffset = value;
		}
	}

	/// <summary>
	/// Moves with BarPosition on every kill but is reset only by Initialise, so after
	/// ResetBattleModeData it no longer matches BarPosition.
	/// </summary>
	public int StoredBarPosition
	{
		get
		{
			return this.m_StoredBarPosition;
		}
		set
		{
			this.m_StoredBarPosition = value;
		}
	}

	public int RoundCounter
	{
		get
		{
			return this.m_RoundCounter;
		}
		set
		{
			this.m_RoundCounter = value;
		}
	}

	/// <summary>
	/// Per-round hit tallies that never go below zero; CalcNewHandicap reads them and
	/// UpdateRoundMarkers clears them afterwards.
	/// </summary>
	public int DefenderMoleHitCount
	{
		get
		{
			return this.m_DefenderMoleHitCount;
		}
		set
		{
			this.m_DefenderMoleHitCount = value;
		}
	}

	public int AttackerMoleHitCount
	{
		get
		{
			return this.m_AttackerMoleHitCount;
		}
		set
		{
			this.m_AttackerMoleHitCount = value;
		}
	}

	public Game_BattleBar.PlayerData AttackerData
	{
		get
		{
			return this.m_Attacker;
		}
	}

	public Game_BattleBar.PlayerData DefenderData
	{
		get
		{
			return this.m_Defender;
		}
	}

	/// <summary>
	/// Round counts are zeroed but the handicap offset is kept, so re-initialising starts the bar
	/// wherever the last handicap left it. Both markers share one position left of centre, and
	/// Render draws only one of them per frame.
	/// </summary>
	public void Initialise(Game_Details _gamedetails)
	{
		this.m_Attacker.PlayerType = Game_BattleBar._PLAYERTYPE.Attacker;
		this.InitialiseData(ref this.m_Attacker);
		this.m_Defender.PlayerType = Game_BattleBar._PLAYERTYPE.Defender;
		this.InitialiseData(ref this.m_Defender);
		Vector2 _Pos = Util.ScreenCenter() + new Vector2(-12f, 0f);
		this.BarPosition = this.BarPositionHandicapOffset;
		this.StoredBarPosition = this.BarPositionHandicapOffset;
		this.m_sprMarkerRed.Load("battlemode/redstar.png", _Pos, enums._ORIGIN.Center);
		this.m_sprMarkerRed.IgnoreScalingCalc = true;
		this.m_sprMarkerGreen.Load("battlemode/greenflag.png", _Pos, enums._ORIGIN.Center);
		this.m_sprMarkerGreen.IgnoreScalingCalc = true;
		this.m_RoundCounter = 0;
		this.m_DefenderRoundCount = 0;
		this.m_AttackerRoundCount = 0;
		this.RedrawBattleBar();
	}

	private void InitialiseData(ref Game_BattleBar.PlayerData _data)
	{
		// Colour scale: each channel is num times the given value, so 255 becomes 0.5.
		float num = 0.0019607844f;
		// Five medals per side: the defender row starts at a y offset of 269.5 and steps down by
		// 20 (i = 4 gives 189.5), and the attacker row mirrors it at negative offsets.
		for (int i = 0; i < 5; i++)
		{
			_data.m_sprRoundFlags[i] = new Sprite();
			if (_data.PlayerType == Game_BattleBar._PLAYERTYPE.Defender)
			{
				Vector2 _Pos = Util.ScreenCenter() + new Vector2(-1f, (269.5f - (float)i * 20f) * Util.HeightDiv());
				_data.m_sprRoundFlags[i].Load("battlemode/greenmedal_off.png", _Pos, enums._ORIGIN.Center);
				_data.m_sprRoundFlags[i].IgnoreScalingCalc = true;
				_data.m_sprRoundFlags[i].Visible = true;
			}
			else
			{
				Vector2 _Pos2 = Util.ScreenCenter() + new Vector2(14f, (-269.5f + (float)i * 20f) * Util.HeightDiv());
				_data.m_sprRoundFlags[i].Load("battlemode/redmedal_off.png", _Pos2, enums._ORIGIN.Center);
				_data.m_sprRoundFlags[i].IgnoreScalingCalc = true;
				_data.m_sprRoundFlags[i].Visible = true;
			}
			// Only the height is multiplied by HeightDiv, and the same rescale follows every later
			// Load of these medal sprites in this class.
			Vector2 size = _data.m_sprRoundFlags[i].Size;
			size.y *= Util.HeightDiv();
			_data.m_sprRoundFlags[i].Size = size;
		}
		Vector2 ppos = Util.ScreenCenter() + new Vector2(-37f, 154f * Util.HeightDiv());
		Vector2 ppos2 = Util.ScreenCenter() + new Vector2(-37f, -153f * Util.HeightDiv());
		Vector2 ppos3 = Util.ScreenCenter() + new Vector2(-2f, 350f * Util.HeightDiv());
		Vector2 ppos4 = Util.ScreenCenter() + new Vector2(12f, -350f * Util.HeightDiv());
		// The two sides get mirrored bar anchors (154 and -153 scaled), opposite Invert flags and
		// hearts rotated 270 versus 90 degrees.
		if (_data.PlayerType == Game_BattleBar._PLAYERTYPE.Defender)
		{
			_data.Bar.Initialise(ppos, 308f * Util.HeightDiv(), "Textures/battlebar");
			_data.Bar.Graphic.Colour = new Color(num * 153f, num * 255f, num * 51f, 1f);
			_data.Bar.Invert = true;
			_data.Heart.Load("battlemode/greenlife.png", ppos3, enums._ORIGIN.Center);
			_data.Heart.m_RotationOffset = 270f;
			_data.Heart.IgnoreScalingCalc = true;
		}
		else
		{
			_data.Bar.Initialise(ppos2, 308f * Util.HeightDiv(), "Textures/battlebar");
			_data.Bar.Graphic.Colour = new Color(num * 230f, num * 23f, num * 23f, 1f);
			_data.Bar.Invert = false;
			_data.Heart.Load("battlemode/redlife.png", ppos4, enums._ORIGIN.Center);
			_data.Heart.m_RotationOffset = 90f;
			_data.Heart.IgnoreScalingCalc = true;
		}
		_data.Heart.DeleteAnims();
		// The heart pulse loops through keyframes at 0, 500 and 1000: 0.75, 0.5, 0.75 in battle
		// mode and 1.1, 0.75, 1.1 otherwise.
		if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
		{
			CLinear clinear = new CLinear();
			clinear.Add(new Vector4(0.75f, 0f, 0f, 0f), 0.0);
			clinear.Add(new Vector4(0.5f, 0f, 0f, 0f), 500.0);
			clinear.Add(new Vector4(0.75f, 0f, 0f, 0f), 1000.0);
			clinear.Loopable = true;
			_data.Heart.Add(enums._TRANSFORM.Scale, clinear);
		}
		else
		{
			CLinear clinear2 = new CLinear();
			clinear2.Add(new Vector4(1.1f, 0f, 0f, 0f), 0.0);
			clinear2.Add(new Vector4(0.75f, 0f, 0f, 0f), 500.0);
			clinear2.Add(new Vector4(1.1f, 0f, 0f, 0f), 1000.0);
			clinear2.Loopable = true;
			_data.Heart.Add(enums._TRANSFORM.Scale, clinear2);
		}
		// Both bars are 308 units scaled by HeightDiv and paused, and PreStart gets half that
		// length as its second value; after this the shown value comes from SetValue in
		// RedrawBattleBar, ResetBattleModeData and WeHaveHitSomething.
		_data.Bar.IgnoreTimeCheck = true;
		_data.Bar.Pause = true;
		_data.Bar.Direction = enums._DIRECTION.Vertical;
		_data.Bar.BarWidth = 52f;
		_data.Bar.PreStart(308f * Util.HeightDiv(), 308f * Util.HeightDiv() / 2f);
		_data.Bar.Graphic.IgnoreScalingCalc = true;
		float num2 = (float)Screen.width / 2f;
		// This lives image is only a starting one, because RenderData reloads the sprite every
		// frame from the current lives count and its own position.
		if (_data.PlayerType == Game_BattleBar._PLAYERTYPE.Attacker)
		{
			_data.sprLives.Load("font/largenumbers/l3_green.png", new Vector2(num2 - 1f, ((float)Screen.height - 48f) * Util.HeightDiv()), enums._ORIGIN.Center);
			_data.sprLives.m_RotationOffset = 270f;
			_data.sprLives.Scale = 0.75f;
		}
		else
		{
			_data.sprLives.Load("font/largenumbers/l3.png", new Vector2(num2 + 13f, 48f * Util.HeightDiv()), enums._ORIGIN.Center);
			_data.sprLives.m_RotationOffset = 90f;
			_data.sprLives.Scale = 0.75f;
		}
		_data.sprLives.IgnoreScalingCalc = true;
	}

	/// <summary>
	/// Snaps the bar back to the handicap offset and redraws both bars with the same formula as
	/// RedrawBattleBar; StoredBarPosition is left as it was.
	/// </summary>
	public void ResetBattleModeData()
	{
		this.BarPosition = this.BarPositionHandicapOffset;
		// The two values move in opposite directions: with HeightDiv 1 and position 10, the
		// attacker bar gets 154 + 298 = 452 and the defender bar 154 + 10 = 164.
		this.m_Attacker.Bar.SetValue(308f * Util.HeightDiv() / 2f + (308f * Util.HeightDiv() - (float)this.m_BarPosition));
		this.m_Defender.Bar.SetValue(308f * Util.HeightDiv() / 2f + (float)this.m_BarPosition);
	}

	/// <summary>
	/// Sets every medal back to its off image without touching the round counts, so a later
	/// UpdateRoundMarkers(false) lights them again from the stored counts.
	/// </summary>
	public void ClearRoundMarkers()
	{
		Vector2 zero = new Vector2(0f, 0f);
		for (int i = 0; i < 5; i++)
		{
			this.m_Defender.m_sprRoundFlags[i].Load("battlemode/greenmedal_off.png");
			this.m_Defender.m_sprRoundFlags[i].Visible = true;
			this.m_Defender.m_sprRoundFlags[i].IgnoreScalingCalc = true;
			zero = this.m_Defender.m_sprRoundFlags[i].Size;
			zero.y *= Util.HeightDiv();
			this.m_Defender.m_sprRoundFlags[i].Size = zero;
			this.m_Attacker.m_sprRoundFlags[i].Load("battlemode/redmedal_off.png");
			this.m_Attacker.m_sprRoundFlags[i].Visible = true;
			this.m_Attacker.m_sprRoundFlags[i].IgnoreScalingCalc = true;
			zero = this.m_Attacker.m_sprRoundFlags[i].Size;
			zero.y *= Util.HeightDiv();
			this.m_Attacker.m_sprRoundFlags[i].Size = zero;
		}
	}

	/// <summary>
	/// The round goes to the defender when BarPosition is zero or above and to the attacker
	/// otherwise. With _allowupdate false nothing is counted, but the handicap, bar reset and
	/// hit-count clear still run. Medal i is lit when i is below that side's count, so a count of 2
	/// lights medals 0 and 1, and any count above 5 lights all five.
	/// </summary>
	public void UpdateRoundMarkers(bool _allowupdate)
	{
		if (this.BarPosition >= 0)
		{
			if (_allowupdate)
			{
				this.m_DefenderRoundCount++;
			}
			for (int i = 0; i < 5; i++)
			{
				if (i < this.m_DefenderRoundCount)
				{
					this.m_Defender.m_sprRoundFlags[i].Load("battlemode/greenmedal.png");
					this.m_Defender.m_sprRoundFlags[i].Visible = true;
					this.m_Defender.m_sprRoundFlags[i].IgnoreScalingCalc = true;
				}
				else
				{
					this.m_Defender.m_sprRoundFlags[i].Load("battlemode/greenmedal_off.png");
					this.m_Defender.m_sprRoundFlags[i].Visible = true;
					this.m_Defender.m_sprRoundFlags[i].IgnoreScalingCalc = true;
				}
				Vector2 size = this.m_Defender.m_sprRoundFlags[i].Size;
				size.y *= Util.HeightDiv();
				this.m_Defender.m_sprRoundFlags[i].Size = size;
			}
		}
		else
		{
			if (_allowupdate)
			{
				this.m_AttackerRoundCount++;
			}
			for (int j = 0; j < 5; j++)
			{
				if (j < this.m_AttackerRoundCount)
				{
					this.m_Attacker.m_sprRoundFlags[j].Load("battlemode/redmedal.png");
					this.m_Attacker.m_sprRoundFlags[j].Visible = true;
					this.m_Attacker.m_sprRoundFlags[j].IgnoreScalingCalc = true;
				}
				else
				{
					this.m_Attacker.m_sprRoundFlags[j].Load("battlemode/redmedal_off.png");
					this.m_Attacker.m_sprRoundFlags[j].Visible = true;
					this.m_Attacker.m_sprRoundFlags[j].IgnoreScalingCalc = true;
				}
				Vector2 size = this.m_Attacker.m_sprRoundFlags[j].Size;
				size.y *= Util.HeightDiv();
				this.m_Attacker.m_sprRoundFlags[j].Size = size;
			}
		}
		// Order matters: CalcNewHandicap reads this round's hit counts, so they are cleared only
		// after it and the bar reset have run.
		this.CalcNewHandicap();
		this.ResetBattleModeData();
		this.m_DefenderMoleHitCount = 0;
		this.m_AttackerMoleHitCount = 0;
		if (_allowupdate)
		{
			this.RoundCounter++;
		}
	}

	/// <summary>
	/// The defender-minus-attacker hit gap is capped from above at 15 + Level and at 50, with no
	/// cap on an attacker lead. It is then subtracted from the offset, which is clamped to -95..95.
	/// Example: defender 20, attacker 2 and Level 1 give 18, capped to 16, so an offset of 0
	/// becomes -16 and the next round starts on the attacker's side.
	/// </summary>
	public void CalcNewHandicap()
	{
		float num = (float)(this.m_DefenderMoleHitCount - this.m_AttackerMoleHitCount);
		if (num >= 15f + (float)Game.m_pInstance.MainGame.GameDetails.Level)
		{
			num = 15f + (float)Game.m_pInstance.MainGame.GameDetails.Level;
		}
		if (num >= 50f)
		{
			num = 50f;
		}
		this.BarPositionHandicapOffset -= (int)num;
		if (this.BarPositionHandicapOffset <= -95)
		{
			this.BarPositionHandicapOffset = -95;
		}
		if (this.BarPositionHandicapOffset >= 95)
		{
			this.BarPositionHandicapOffset = 95;
		}
		Vector2 vector = Util.ScreenCenter() + new Vector2(-12f, 0f);
		vector.y -= (float)this.BarPositionHandicapOffset;
		this.BarPosition = this.BarPositionHandicapOffset;
		Game.m_pInstance.MainGame.MusicSpeed(0, 1f);
		Game.m_pInstance.MainGame.MusicVolume(0, 0.8f);
	}

	/// <summary>
	/// Becomes true as soon as either side's lives in GameDetails reach zero or below.
	/// </summary>
	public bool LivesOut()
	{
		if (Game.m_pInstance.MainGame.GameDetails.LivesDefender <= 0)
		{
			return true;
		}
		if (Game.m_pInstance.MainGame.GameDetails.LivesAttacker <= 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The attacker is drawn before the defender. The red marker shows while the position is
	/// negative and the green one at zero or above, which matches the round award. While LivesOut
	/// holds, every frame takes 60 off the main level bar.
	/// </summary>
	public void Render()
	{
		this.RenderData(ref this.m_Attacker);
		this.RenderData(ref this.m_Defender);
		if (this.m_BarPosition < 0)
		{
			this.m_sprMarkerRed.Render(true);
		}
		else
		{
			this.m_sprMarkerGreen.Render(true);
		}
		if (this.LivesOut())
		{
			Game.m_pInstance.MainGame.GameDetails.LevelBar.ModifyValue(-60.0);
		}
	}

	/// <summary>
	/// Reloads the lives digit every frame from GameDetails: 3 or more shows the 3 image and 0 or
	/// below the 0 image. The defender uses the green set at y 699 scaled with rotation 270, and
	/// the attacker uses the plain set at y 69 with rotation 90.
	/// </summary>
	private void RenderData(ref Game_BattleBar.PlayerData _data)
	{
		for (int i = 0; i < 5; i++)
		{
			_data.m_sprRoundFlags[i].Render(true);
		}
		_data.Bar.Render();
		_data.Heart.Render(true);
		float num = (float)Screen.width / 2f;
		if (_data.PlayerType == Game_BattleBar._PLAYERTYPE.Defender)
		{
			int livesDefender = Game.m_pInstance.MainGame.GameDetails.LivesDefender;
			if (livesDefender >= 3)
			{
				_data.sprLives.Load("font/largenumbers/l3_green.png", new Vector2(num - 1f, 699f * Util.HeightDiv()), enums._ORIGIN.Center);
			}
			else if (livesDefender == 2)
			{
				_data.sprLives.Load("font/largenumbers/l2_green.png", new Vector2(num - 1f, 699f * Util.HeightDiv()), enums._ORIGIN.Center);
			}
			else if (livesDefender == 1)
			{
				_data.sprLives.Load("font/largenumbers/l1_green.png", new Vector2(num - 1f, 699f * Util.HeightDiv()), enums._ORIGIN.Center);
			}
			else if (livesDefender <= 0)
			{
				_data.sprLives.Load("font/largenumbers/l0_green.png", new Vector2(num - 1f, 699f * Util.HeightDiv()), enums._ORIGIN.Center);
			}
			_data.sprLives.m_RotationOffset = 270f;
		}
		else
		{
			int livesAttacker = Game.m_pInstance.MainGame.GameDetails.LivesAttacker;
			if (livesAttacker >= 3)
			{
				_data.sprLives.Load("font/largenumbers/l3.png", new Vector2(num + 13f, 69f * Util.HeightDiv()), enums._ORIGIN.Center);
			}
			else if (livesAttacker == 2)
			{
				_data.sprLives.Load("font/largenumbers/l2.png", new Vector2(num + 13f, 69f * Util.HeightDiv()), enums._ORIGIN.Center);
			}
			else if (livesAttacker == 1)
			{
				_data.sprLives.Load("font/largenumbers/l1.png", new Vector2(num + 13f, 69f * Util.HeightDiv()), enums._ORIGIN.Center);
			}
			else if (livesAttacker <= 0)
			{
				_data.sprLives.Load("font/largenumbers/l0.png", new Vector2(num + 13f, 69f * Util.HeightDiv()), enums._ORIGIN.Center);
			}
			_data.sprLives.m_RotationOffset = 90f;
		}
		_data.sprLives.Render(true);
	}

	/// <summary>
	/// Pushes the current BarPosition to both bars without changing any state.
	/// </summary>
	public void RedrawBattleBar()
	{
		this.m_Attacker.Bar.SetValue(308f * Util.HeightDiv() / 2f + (308f * Util.HeightDiv() - (float)this.m_BarPosition));
		this.m_Defender.Bar.SetValue(308f * Util.HeightDiv() / 2f + (float)this.m_BarPosition);
	}

	/// <summary>
	/// An _id of 0 counts against the defender and any other id against the attacker; the tally
	/// drops by one and stops at zero.
	/// </summary>
	public void MissedEverything(int _id)
	{
		if (_id == 0)
		{
			this.m_DefenderMoleHitCount--;
			if (this.m_DefenderMoleHitCount <= 0)
			{
				this.m_DefenderMoleHitCount = 0;
			}
		}
		else
		{
			this.m_AttackerMoleHitCount--;
			if (this.m_AttackerMoleHitCount <= 0)
			{
				this.m_AttackerMoleHitCount = 0;
			}
		}
	}

	/// <summary>
	/// A null mole is ignored. The swing is 3 × HitPoints, negated for a white flag or for a name
	/// containing medic in any case. Example: HitPoints 2 gives 6, so a defender kill moves the bar
	/// by +6 and a medic kill by -6.
	/// </summary>
	public void WeHaveHitSomething(Game_MainGame.MoleData _mole)
	{
		if (_mole == null)
		{
			return;
		}
		float num = 3f * (float)_mole.MolePtr.HitPoints;
		if (_mole.DoWehaveWhiteFlag || _mole.MolePtr.Name.IndexOf("medic", StringComparison.OrdinalIgnoreCase) != -1)
		{
			num = -num;
		}
		// The bar moves only on the blow that leaves HitPointsLeft at zero or below. The hit tally
		// changes on every hit: up for non-negative HitPoints, and down, to no lower than zero,
		// for negative ones.
		if (_mole.AreWeDefender)
		{
			if (_mole.HitPointsLeft <= 0)
			{
				this.m_BarPosition += (int)num;
				this.m_StoredBarPosition += (int)num;
				// The round ends once the position reaches 153 scaled units, about half the
				// 308-unit bar, and the attacker branch below checks -153 the same way.
				float num2 = 153f * Util.HeightDiv();
				if ((float)this.m_BarPosition >= num2)
				{
					Game.m_pInstance.MainGame.GameDetails.BattleMode.UpdateRoundMarkers(true);
					Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.Completed;
					Game.m_pInstance.MainGame.GameDetails.LevelBar.Pause = true;
				}
			}
			if (_mole.MolePtr.HitPoints >= 0)
			{
				this.m_DefenderMoleHitCount++;
			}
			else
			{
				this.m_DefenderMoleHitCount--;
				if (this.m_DefenderMoleHitCount <= 0)
				{
					this.m_DefenderMoleHitCount = 0;
				}
			}
		}
		else
		{
			if (_mole.HitPointsLeft <= 0)
			{
				this.m_BarPosition -= (int)num;
				this.m_StoredBarPosition -= (int)num;
				float num2 = -153f * Util.HeightDiv();
				if ((float)this.m_BarPosition <= num2)
				{
					Game.m_pInstance.MainGame.GameDetails.BattleMode.UpdateRoundMarkers(true);
					Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.Completed;
					Game.m_pInstance.MainGame.GameDetails.LevelBar.Pause = true;
				}
			}
			if (_mole.MolePtr.HitPoints >= 0)
			{
				this.m_AttackerMoleHitCount++;
			}
			else
			{
				this.m_AttackerMoleHitCount--;
				if (this.m_AttackerMoleHitCount <= 0)
				{
					this.m_AttackerMoleHitCount = 0;
				}
			}
		}
		// Both bars are redrawn after every hit, including the non-lethal ones where the position
		// did not move.
		this.m_Attacker.Bar.SetValue(308f * Util.HeightDiv() / 2f + (308f * Util.HeightDiv() - (float)this.m_BarPosition));
		this.m_Defender.Bar.SetValue(308f * Util.HeightDiv() / 2f + (float)this.m_BarPosition);
	}

	private int m_AttackerRoundCount;

	private int m_DefenderRoundCount;

	private int m_BarPosition;

	private int m_BarPositionHandicapOffset;

	private int m_StoredBarPosition;

	private int m_RoundCounter;

	private int m_DefenderMoleHitCount;

	private int m_AttackerMoleHitCount;

	private Sprite m_sprMarkerRed = new Sprite();

	private Sprite m_sprMarkerGreen = new Sprite();

	private Game_BattleBar.PlayerData m_Attacker = new Game_BattleBar.PlayerData();

	private Game_BattleBar.PlayerData m_Defender = new Game_BattleBar.PlayerData();

	public enum _PLAYERTYPE
	{
		Attacker,
		Defender
	}

	/// <summary>
	/// Per-side display state; its round-flag array holds five null entries until InitialiseData
	/// fills it.
	/// </summary>
	public class PlayerData
	{
		public Game_BattleBar._PLAYERTYPE PlayerType
		{
			get
			{
				return this.m_Type;
			}
			set
			{
				this.m_Type = value;
			}
		}

		public Game_LevelBar Bar
		{
			get
			{
				return this.m_pBar;
			}
			set
			{
				this.m_pBar = value;
			}
		}

		public Sprite Heart
		{
			get
			{
				return this.m_sprHeart;
			}
			set
			{
				this.m_sprHeart = value;
			}
		}

		public Sprite sprLives
		{
			get
			{
				return this.m_sprLives;
			}
		}

		private Game_BattleBar._PLAYERTYPE m_Type;

		private Game_LevelBar m_pBar = new Game_LevelBar();

		private Sprite m_sprHeart = new Sprite();

		private Sprite m_sprLives = new Sprite();

		public Sprite[] m_sprRoundFlags = new Sprite[5];
	}
}
