/*
 * Draws a timer bar over an underlay next to a mole. Initialise loads both sprites once, and
 * Render lays them out each call.
 */
using UnityEngine;

public class Game_GunnerBar
{
	private float m_MaxTimer = 3f;
	private Sprite m_Underlay = new Sprite();
	private Sprite m_Bar = new Sprite();

	public float Maxtime { get { return m_MaxTimer; } set { m_MaxTimer = value; } }
	public Sprite Underlay { get { return m_Underlay; } }
	public Sprite Bar { get { return m_Bar; } }
	
	public void Initialise()
	{

		m_Underlay.Load("Textures/moles/tankCommander_bar", new Vector2(200,200) , enums._ORIGIN.Center);
		m_Bar.Load("Textures/moles/tankCommander_timerbar", new Vector2(200,200) , enums._ORIGIN.LeftCenter);
	}

	public void Render(float _percentage, float _maxpercentage, Vector2 _position, Game_MainGame.MoleData _mole)
	{

		float MaxSize = 184f;
		// Bar width is 184 minus the scaled share, clamped to 0..184. For example, a share of 1 of
		// 4 gives sc 46 and a width of 138.
		float sc = (MaxSize / _maxpercentage) * _percentage;
		
		if (sc <= 0)
			sc = 0;
		
		if (sc >= MaxSize)
			sc = MaxSize;

		if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
		{
			m_Bar.Origin = enums._ORIGIN.BottomCenter;
			
			m_Bar.Size = new Vector2(MaxSize-sc,8f);

			// This depends on where the character is
			if (_mole.ID < 8)
			{
				_position.x -= 148f * _mole.BaseGraphic.Scale;
			}
			else
			{
				_position.x += 148f * _mole.BaseGraphic.Scale;
			}

			m_Underlay.Position = _position;

			float posxx = _position.x;

			if (_mole.ID < 8)
			{
				// This depends which side we are on
				posxx += 5f;

				// Shifts y by the bar's half width. A width of 138 gives -(69-90)*0.75, so y rises
				// by 15.75.
				_position.y -= ((MaxSize-sc) / 2f - 90f) * 0.75f;
			}
			else
			{
				// This depends which side we are on
				posxx -= 5f;

				_position.y += ((MaxSize-sc) / 2f - 92f) * 0.75f;
			}

			m_Bar.Position = new Vector2(posxx, _position.y);
		}
		else
		{
			Vector2 hat =_mole.HatGraphic.CompletePosition();
			hat.y-=128f * _mole.BaseGraphic.Scale;

			m_Bar.Size = new Vector2(MaxSize-sc,8f);
			
			m_Underlay.Position = hat;
			
			// The bar starts 93 units left of the underlay centre.
			hat.x-= 93f;

			m_Bar.Position = hat;
		}

		m_Underlay.Render(true);
		m_Bar.Render(true);
	}
}
