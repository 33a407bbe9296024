/*
 * A countdown bar. PreStart sets TimeLeft, and Render drains it by FrameTick times speed while the
 * bar is unpaused and the main game is not in Completed, CompletedFailed or GameOver. The time is
 * drawn as a sprite whose length uses Width / MaxTime pixels per unit of time. When time runs out
 * the bar marks itself finished and decides Completed by comparing the game's PercentageComplete
 * against the level's needed percentage. With IgnoreTimeCheck set, it never finishes and draws
 * TimeLeft directly as pixels.
 */
using UnityEngine;

public class Game_LevelBar
{
	double			m_StartTime;
	double			m_TimeLeft;
	double			m_MaxTime;
	double			m_TimeSpeed = 1.0f;
	
	double			m_LevelBarDiv = 1.0f;
	
	bool			m_LevelCompleted;
	/// <summary>
	/// Starts true, so IsLevelOver reports the level as over until Start or Restart clears it.
	/// </summary>
	bool			m_IsFinished = true;
	bool			m_IgnoreTimeCheck;
	bool			m_AllowFlash;
	bool			m_Pause;
	bool			m_Completed;
	
	float			m_Width;
	float			m_BarWidth = 24.0f;
	enums._DIRECTION m_Direction;
	
	Sprite			m_sprFrontBar = new Sprite();
	
	Vector2			m_Position = new Vector2( 0.0f, 0.0f );
	float			m_Rotation = 0.0f;
	
	bool			m_Invert;
	
	/// <summary>
	/// Looping alpha pulse of 0, 0.5, 0, sampled by m_FlashValue when AllowFlash is on.
	/// </summary>
	Graph.CLinear	flashBar = new Graph.CLinear();
	float			m_FlashValue = 0.0f;
	
	public Sprite Graphic			{ get { return m_sprFrontBar; } }
	public double TimeLeft			{ get { return m_TimeLeft; } }
	public bool LevelCompleted		{ get { return m_LevelCompleted; } }
	public bool	IgnoreTimeCheck		{ set { m_IgnoreTimeCheck = value; } get { return m_IgnoreTimeCheck; } }
	public bool	AllowFlash			{ set { m_AllowFlash = value; } get { return m_AllowFlash; } }
	public bool Pause				{ set { m_Pause = value; } }
	public bool	IsFinished			{ get { return m_IsFinished; } }
	public bool Completed			{ get { return m_Completed; } }
	public float Width				{ set { m_Width = value; } get { return m_Width; } }
	public float BarWidth			{ set { m_BarWidth = value; } get { return m_BarWidth; } }
	public enums._DIRECTION Direction			{ set { m_Direction = value; } get { return m_Direction; } }
	public Vector2 Position		{ set { m_Position = value; m_sprFrontBar.Position = m_Position; } get { return m_Position; } }
	public float Rotation			{ set { m_Rotation = value; m_sprFrontBar.m_RotationOffset = m_Rotation; } get { return m_Rotation; } }
	public bool Invert				{ set { m_Invert = value; } get { return m_Invert; } }
	
	public void Initialise( Vector2 _position, float _width, string _resource )
	{		
		Position = _position;
		
		m_sprFrontBar.Load( _resource, _position, enums._ORIGIN.TopLeft );
		
		m_Width = _width;
		
		flashBar.Clear();
		flashBar.Add( new Vector4( 0.0f, 0.0f, 0.0f, 0.0f ), 0.0f );
		flashBar.Add( new Vector4( (1.0f / 2.0f), 0.0f, 0.0f, 0.0f ), 25.0f );
		flashBar.Add( new Vector4( 0.0f, 0.0f, 0.0f, 0.0f ), 50.0f );
		flashBar.DeleteWhenFinished = false;
		flashBar.Loopable = true;
		flashBar.CalculatePercentages();
	}
	
	public void PreStart( double _maxtime, double _starttime )
	{
		m_MaxTime = _maxtime;
		m_StartTime = _starttime;
		
		m_TimeLeft = _starttime;
		
		// Pixels per unit of time: Width 215 with MaxTime 30 gives about 7.17, so a start time of
		// 30 fills the full 215.
		m_LevelBarDiv = (double)m_Width / m_MaxTime;
		
		m_sprFrontBar.Size = new Vector2( (float)(m_LevelBarDiv * m_StartTime), BarWidth );
	}
	
	public void Start()
	{
		m_LevelCompleted = false;
		m_IsFinished = false;
		m_Completed = false;
	}

	/// <summary>
	/// Refills to the PreStart start time without resizing; the bar picks up the new length on the
	/// next Render.
	/// </summary>
	public void Restart()
	{
		m_TimeLeft = m_StartTime;
		m_IsFinished = false;
		
		m_LevelCompleted = false;
		m_Completed = false;
	}
	
	public void ModifyValue( double _time )
	{
		m_TimeLeft += _time;
	}
	
	public void SetValue( double _value )
	{
		m_TimeLeft = _value;
	}
	
	/// <summary>
	/// Returns the bar's drawn length along its direction, not TimeLeft. Inverted bars give a
	/// negative length.
	/// </summary>
	public double GetValue()
	{
		float temp = 0.0f;

		if ( (int)Direction == (int)enums._DIRECTION.Horz )
			temp = m_sprFrontBar.Size.x;
		else
			temp = m_sprFrontBar.Size.y;
		
		return temp;
	}
	
	public void Render()
	{
		// The flash phase advances by twice FrameTick per frame and wraps to 0 at 1.
		m_FlashValue += Game.m_pInstance.FrameTick * 2.0f;
		
		if ( m_FlashValue >= 1.0f )
			m_FlashValue = 0.0f;
		
		if ( AllowFlash )
		{
			Vector4 TempVector = new Vector4();
			flashBar.GetValueAtPercent( m_FlashValue, ref TempVector );
			m_sprFrontBar.Alpha = TempVector.x;
		}
		else
		{
			m_sprFrontBar.Alpha = (1.0f / 2.0f);
		}
		
		if ( !m_Pause )
		if ( Game.m_pInstance.MainGame.State != Game_MainGame._MAINGAME.Completed )
		if ( Game.m_pInstance.MainGame.State != Game_MainGame._MAINGAME.CompletedFailed )
		if ( Game.m_pInstance.MainGame.State != Game_MainGame._MAINGAME.GameOver )
		{
			m_TimeLeft -= Game.m_pInstance.FrameTick * m_TimeSpeed;
		}
		
		if ( !IgnoreTimeCheck )
		{
			if ( m_TimeLeft <= 0.0f )
			{
				m_IsFinished = true;
				
				float Needed = 0.0f;
				
				int Level = Game.m_pInstance.MainGame.GameDetails.Level;
				
				Game_Data.LevelData LevelData = Game.m_pInstance.MainGame.GameDetails.GameData.LevelDataID( Level );
				if ( LevelData != null )
				{
					Needed = LevelData.Timings.PercentageNeeded;
				}
				
				// PercentageComplete is kept on the 215-wide bar's scale, so dividing by 2.15
				// gives percent. A value of 129 becomes 60, which completes a level needing 60.
				float Div = 1.0f / 2.15f;
				float Value = Div * Game.m_pInstance.MainGame.GameDetails.PercentageComplete;
				
				if ( Value >= Needed)
					m_Completed = true;
				else
					m_Completed = false;
				
				// Pinned at 0; IsFinished stays set until Start or Restart.
				m_TimeLeft = 0.0f;
			}
			
			if ( m_TimeLeft >= m_MaxTime )
				m_TimeLeft = m_MaxTime;
			
			float fCalc = (float)(m_LevelBarDiv * m_TimeLeft);
			if ( fCalc <= 0.0f )
				fCalc = 0.0f;
			
			float fCalcAdjust = fCalc;
			// Invert hands the sprite a negative length.
			if ( Invert )
				fCalcAdjust = -fCalcAdjust;
			
			if ( (int)Direction == (int)enums._DIRECTION.Horz )
			m_sprFrontBar.Size = new Vector2( fCalcAdjust, BarWidth );
			else
			m_sprFrontBar.Size = new Vector2( BarWidth, fCalcAdjust );
			
			m_sprFrontBar.Render( true );
		}
		else
		{
			// With the time check off, TimeLeft is only clamped to 0..MaxTime and used as the
			// length in pixels. IsFinished is never set here.
			if ( m_TimeLeft <= 0.0f )
				m_TimeLeft = 0.0f;
			
			if ( m_TimeLeft >= m_MaxTime )
				m_TimeLeft = m_MaxTime;

			float fCalc = (float)m_TimeLeft;
			if ( Invert )
				fCalc = -fCalc;
			
			if ( (int)Direction == (int)enums._DIRECTION.Horz )
				m_sprFrontBar.Size = new Vector2( fCalc, BarWidth );
			else
				m_sprFrontBar.Size = new Vector2( BarWidth, fCalc );
			
			m_sprFrontBar.Render( true );
		}
	}
	
	/// <summary>
	/// Inclusive: exactly _time left counts as below.
	/// </summary>
	public bool BelowTime( float _time )
	{
		if ( m_TimeLeft <= _time ) return true;
		
		return false;
	}
	
	/// <summary>
	/// Fraction of _max by the horizontal size, e.g. 107.5 of 215 gives 0.5. Vertical bars also use
	/// x, which holds BarWidth.
	/// </summary>
	public float Percentage( float _max )
	{
		float Pos = 1.0f / _max * m_sprFrontBar.Size.x;
		
		return Pos;
	}
};
