/*
 * Plays a 3, 2, 1, go countdown and keeps the main level bar paused until it ends. Initialise
 * loads the four images fully transparent, and Start places them, pauses the level bar and queues
 * one-shot fade and scale animations staggered by 600. Render draws them each frame and, once none
 * of the four has an animation left, sets HaveWeFinished and unpauses the level bar. In battle
 * mode each image is drawn twice, rotated to face each side.
 */
using Graph;
using UnityEngine;

public class Game_Countdown
{
	public bool HaveWeFinished
	{
		get
		{
			return this.m_HaveWeFinished;
		}
	}

	public void Initialise()
	{
		float num = Game.m_pInstance.m_fDesignedWidth / 2f;
		float num2 = Game.m_pInstance.m_fDesignedHeight / 2f;
		this.m_sprNum1.Load("hud/n3.png", new Vector3(num, num2), enums._ORIGIN.Center);
		this.m_sprNum1.Alpha = 0f;
		this.m_sprNum2.Load("hud/n2.png", new Vector3(num, num2), enums._ORIGIN.Center);
		this.m_sprNum2.Alpha = 0f;
		this.m_sprNum3.Load("hud/n1.png", new Vector3(num, num2), enums._ORIGIN.Center);
		this.m_sprNum3.Alpha = 0f;
		this.m_sprGo.Load("hud/go.png", new Vector3(num, num2), enums._ORIGIN.Center);
		this.m_sprGo.Alpha = 0f;
	}

	public void Start()
	{
		// In battle mode the images go to x 780 with rotation 270, but RenderBattleModeCountDown
		// sets their positions again every frame. HaveWeFinished is cleared last, after the
		// animations are queued.
		Game.m_pInstance.MainGame.GameDetails.DarkGrey.Alpha = 0f;
		if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
		{
			float x = 780f;
			float y = Game.m_pInstance.m_fDesignedHeight / 2f;
			this.m_sprNum1.Position = new Vector2(x, y);
			this.m_sprNum1.m_RotationOffset = 270f;
			this.m_sprNum2.Position = new Vector2(x, y);
			this.m_sprNum2.m_RotationOffset = 270f;
			this.m_sprNum3.Position = new Vector2(x, y);
			this.m_sprNum3.m_RotationOffset = 270f;
			this.m_sprGo.Position = new Vector2(x, y);
			this.m_sprGo.m_RotationOffset = 270f;
		}
		else
		{
			float x2 = Game.m_pInstance.m_fDesignedWidth / 2f;
			float y2 = Game.m_pInstance.m_fDesignedHeight / 2f;
			this.m_sprNum1.Position = new Vector2(x2, y2);
			this.m_sprNum1.m_RotationOffset = 0f;
			this.m_sprNum2.Position = new Vector2(x2, y2);
			this.m_sprNum2.m_RotationOffset = 0f;
			this.m_sprNum3.Position = new Vector2(x2, y2);
			this.m_sprNum3.m_RotationOffset = 0f;
			this.m_sprGo.Position = new Vector2(x2, y2);
			this.m_sprGo.m_RotationOffset = 0f;
		}
		Game.m_pInstance.MainGame.GameDetails.LevelBar.Pause = true;
		// The offsets 600, 1200, 1800 and 2400 show the images one after another. Each window
		// lasts 800, so each image overlaps the next by 200.
		this.AddAnim(ref this.m_sprNum1, 600f);
		this.AddAnim(ref this.m_sprNum2, 1200f);
		this.AddAnim(ref this.m_sprNum3, 1800f);
		this.AddAnim(ref this.m_sprGo, 2400f);
		this.m_HaveWeFinished = false;
	}

	/// <summary>
	/// Alpha stays 0 until offset, rises to 0.5 by offset + 150, holds until offset + 500 and is
	/// back at 0 by offset + 800. Scale grows over the same window, from 0.3 to 0.6 in battle mode
	/// and from 0.65 to 1 otherwise. For offset 600 the image shows from 600 to 1400.
	/// </summary>
	private void AddAnim(ref Sprite _sprite, float offset)
	{
		CLinear clinear = new CLinear();
		clinear.Add(new Vector4(0f, 0f, 0f, 0f), 0.0);
		clinear.Add(new Vector4(0f, 0f, 0f, 0f), (double)offset);
		clinear.Add(new Vector4(0.5f, 0f, 0f, 0f), (double)(150f + offset));
		clinear.Add(new Vector4(0.5f, 0f, 0f, 0f), (double)(500f + offset));
		clinear.Add(new Vector4(0f, 0f, 0f, 0f), (double)(800f + offset));
		clinear.DeleteWhenFinished = true;
		clinear.Loopable = false;
		_sprite.Add(enums._TRANSFORM.Fade, clinear);
		if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
		{
			CLinear clinear2 = new CLinear();
			clinear2.Add(new Vector4(0.3f, 0f, 0f, 0f), 0.0);
			clinear2.Add(new Vector4(0.3f, 0f, 0f, 0f), (double)offset);
			clinear2.Add(new Vector4(0.6f, 0f, 0f, 0f), (double)(800f + offset));
			clinear2.DeleteWhenFinished = true;
			clinear2.Loopable = false;
			_sprite.Add(enums._TRANSFORM.Scale, clinear2);
		}
		else
		{
			CLinear clinear3 = new CLinear();
			clinear3.Add(new Vector4(0.65f, 0f, 0f, 0f), 0.0);
			clinear3.Add(new Vector4(0.65f, 0f, 0f, 0f), (double)offset);
			clinear3.Add(new Vector4(1f, 0f, 0f, 0f), (double)(800f + offset));
			clinear3.DeleteWhenFinished = true;
			clinear3.Loopable = false;
			_sprite.Add(enums._TRANSFORM.Scale, clinear3);
		}
	}

	/// <summary>
	/// Draws each image twice per frame at half the screen height: first at x 780 × WidthDiv with
	/// rotation 270, then at x 244 × WidthDiv with rotation 90, using Render(false) on the second
	/// pass.
	/// </summary>
	private void RenderBattleModeCountDown()
	{
		float x = 780f * Util.WidthDiv();
		float y = (float)(Screen.height / 2);
		this.m_sprNum1.Position = new Vector2(x, y);
		this.m_sprNum1.m_RotationOffset = 270f;
		this.m_sprNum1.IgnoreScalingCalc = true;
		this.m_sprNum1.Render(true);
		this.m_sprNum2.Position = new Vector2(x, y);
		this.m_sprNum2.m_RotationOffset = 270f;
		this.m_sprNum2.IgnoreScalingCalc = true;
		this.m_sprNum2.Render(true);
		this.m_sprNum3.Position = new Vector2(x, y);
		this.m_sprNum3.m_RotationOffset = 270f;
		this.m_sprNum3.IgnoreScalingCalc = true;
		this.m_sprNum3.Render(true);
		this.m_sprGo.Position = new Vector2(x, y);
		this.m_sprGo.m_RotationOffset = 270f;
		this.m_sprGo.IgnoreScalingCalc = true;
		this.m_sprGo.Render(true);
		x = 244f * Util.WidthDiv();
		this.m_sprNum1.Position = new Vector2(x, y);
		this.m_sprNum1.m_RotationOffset = 90f;
		this.m_sprNum1.Render(false);
		this.m_sprNum2.Position = new Vector2(x, y);
		this.m_sprNum2.m_RotationOffset = 90f;
		this.m_sprNum2.Render(false);
		this.m_sprNum3.Position = new Vector2(x, y);
		this.m_sprNum3.m_RotationOffset = 90f;
		this.m_sprNum3.Render(false);
		this.m_sprGo.Position = new Vector2(x, y);
		this.m_sprGo.m_RotationOffset = 90f;
		this.m_sprGo.Render(false);
	}

	/// <summary>
	/// Outside battle mode, IgnoreScalingCalc is set back to false to undo what the battle-mode
	/// path sets. The finish check needs AnimCount at 0 on all four sprites, whose animations were
	/// added with DeleteWhenFinished, and once that holds it unpauses the level bar again on every
	/// later call.
	/// </summary>
	public void Render()
	{
		if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
		{
			this.RenderBattleModeCountDown();
		}
		else
		{
			this.m_sprNum1.IgnoreScalingCalc = false;
			this.m_sprNum2.IgnoreScalingCalc = false;
			this.m_sprNum3.IgnoreScalingCalc = false;
			this.m_sprGo.IgnoreScalingCalc = false;
			this.m_sprNum1.Render(true);
			this.m_sprNum2.Render(true);
			this.m_sprNum3.Render(true);
			this.m_sprGo.Render(true);
		}
		if (this.m_sprNum1.AnimCount == 0 && this.m_sprNum2.AnimCount == 0 && this.m_sprNum3.AnimCount == 0 && this.m_sprGo.AnimCount == 0)
		{
			this.m_HaveWeFinished = true;
			Game.m_pInstance.MainGame.GameDetails.LevelBar.Pause = false;
		}
	}

	private bool m_HaveWeFinished;

	private Sprite m_sprNum1 = new Sprite();

	private Sprite m_sprNum2 = new Sprite();

	private Sprite m_sprNum3 = new Sprite();

	private Sprite m_sprGo = new Sprite();
}
