/*
 * Keeps one game's running numbers (score, level, lives for defender and attacker, mole timers and
 * counts) and owns the HUD drawn over the play field: top bar, fonts, a time bar, a target bar and
 * its marker, red hit flashes, click rings, and the level-complete, level-failed and game-over
 * overlays. Initialise must run first, because it creates the bars and overlays that PreStart,
 * Start, Render and the anim-state properties dereference. A level is set up by
 * SetStartGameVariables and PreStart, and Start then clears the bars' finished flags. Render both
 * draws the HUD and, through the level bar, drains its time each frame.
 */
using UnityEngine;
using System;

public class Game_Details
{
	int 	m_Score;
	int		m_BonusScore;
	int		m_SpeedScore;
	float	m_PercentageComplete;
	int 	m_Level;
	int 	m_LivesDefender;
	int 	m_LivesAttacker;
	float 	m_TimerTillNextMole;
	float	m_TimerTillNextMoleAttacker;
	int 	m_PreviousMoleID = -1;
	int 	m_MolesClicked;
	int 	m_StartLevel;
	int 	m_StartLives;
	int 	m_StartScore;
	int		m_MolesMissed;
	int 	m_LevelMoleCount;
	bool 	m_LevelStarted;
	bool 	m_IsGameResumed;
	bool	m_WithinCountDown = true;
	float	m_GeneralHatPercentage = 100.0f;
	
	// game hud
	Sprite m_sprTopBar = new Sprite();
	Sprite m_sprLogo = new Sprite();
	Sprite m_sprHeart = new Sprite();
	Sprite m_sprLevelText = new Sprite();
	Sprite m_sprPointsText = new Sprite();
	Sprite m_sprPercentageBar = new Sprite();
	
	Sprite m_sprRedHit = new Sprite();
	Sprite m_sprRedHitDefender = new Sprite();
	Sprite m_sprRedHitAttacker = new Sprite();
	
	LargeBitmapFont m_fntScore = new LargeBitmapFont();
	LargeBitmapFont m_fntLevel = new LargeBitmapFont();
	LargeBitmapFont m_fntLives = new LargeBitmapFont();
	
	Game_LevelBar m_LevelBar;
	Game_LevelBar m_TargetBar;
	
	Game_LevelFailed	m_LevelFailed;
	Game_LevelCompleted m_LevelCompleted;
	Game_GameOver		m_GameOver;
	
	Game_PlayPause		m_PlayPause;
	Game_Data			m_pGameData;
	
	// Click on screen
	Sprite[] m_sprFingerClick = new Sprite[10];
	int m_FingerClickCount = 0;
	
	Sprite m_sprDarkGrey = new Sprite();
	
	Game_BattleBar	m_BattleMode = new Game_BattleBar();
	
	/// <summary>
	/// Negative scores are clamped to 0, and the score font is refreshed on every set. The other
	/// setters only store their value, so Level and LivesDefender changes need UpdateLevel or
	/// UpdateLives to reach the screen.
	/// </summary>
	public	int		Score 				{ set { m_Score = value; if (m_Score <= 0) m_Score = 0; UpdateScore(); } get { return m_Score; } }
	public	int		BonusScore 			{ set { m_BonusScore = value; } get { return m_BonusScore; } }
	public	int		SpeedScore			{ set { m_SpeedScore = value; } get { return m_SpeedScore; } }
	public	float	PercentageComplete	{ set { m_PercentageComplete = value; } get { return m_PercentageComplete; } }
	public	int		Level 				{ set { m_Level = value; } get { return m_Level; } }
	public	int		LivesDefender		{ set { m_LivesDefender = value;} get { return m_LivesDefender; } }
	public	int		LivesAttacker		{ set { m_LivesAttacker = value;} get { return m_LivesAttacker; } }
	public	float	TimerTillNextMole	{ set { m_TimerTillNextMole = value; } get { return m_TimerTillNextMole; } }
	public	float	TimerTillNextMoleAttacker { set { m_TimerTillNextMoleAttacker = value; } get { return m_TimerTillNextMoleAttacker; } }
	public	int		MolesClicked		{ set { m_MolesClicked = value; } get { return m_MolesClicked; } }
	public	int		StartLevel			{ set { m_StartLevel = value; } get { return m_StartLevel; } }
	public	int		StartLives			{ set { m_StartLives = value; } get { return m_StartLives; } }
	public	int		StartScore			{ set { m_StartScore = value; } get { return m_StartScore; } }
	public	int		MolesMissed			{ set { m_MolesMissed = value; } get { return m_MolesMissed; } }
	public	int		LevelMoleCount		{ set { m_LevelMoleCount = value; } get { return m_LevelMoleCount; } }
	public	bool	LevelStarted		{ set { m_LevelStarted = value; } get { return m_LevelStarted; } }
	public	bool	WithinCountDown		{ set { m_WithinCountDown = value; } get { return m_WithinCountDown; } }
	public	float	GeneralHatPercentage{ set { m_GeneralHatPercentage = value; } get { return m_GeneralHatPercentage; } }
	public	bool	IsGameResumed		{ set { m_IsGameResumed = value; } get { return m_IsGameResumed; } }
	public	int		PreviousMoleID		{ set { m_PreviousMoleID = value; } get { return m_PreviousMoleID; } }
	
	/// <summary>
	/// These read objects created in Initialise and throw NullReferenceException if used before it
	/// runs.
	/// </summary>
	public	bool	IsLevelOver			{ get { return m_LevelBar.IsFinished; } }
	public	bool	LevelCompleted		{ get { return m_LevelBar.Completed; } }
	public	bool	LevelAnimCompleted	{ get { return m_LevelCompleted.AnimFinished; } }
	public	bool	LevelFailedCompleted{ get { return m_LevelFailed.AnimFinished; } }
	public	bool	GameOverAnimCompleted{ get { return m_GameOver.AnimFinished; } }
	
	public	Sprite	RedHitGraphic		{ get { return m_sprRedHit; } }
	public	Sprite	RedHitGraphicDefender { get { return m_sprRedHitDefender; } }
	public	Sprite	RedHitGraphicAttacker { get { return m_sprRedHitAttacker; } }
	
	public	Game_LevelBar LevelBar			{ get { return m_LevelBar; } }
	public	Game_LevelBar TargetBar			{ get { return m_TargetBar; } }
	
	public	Game_PlayPause PlayPauseMenu	{ get { return m_PlayPause; } }
	public	Game_Data	GameData			{ get { return m_pGameData; } }
	public	Sprite		DarkGrey			{ get { return m_sprDarkGrey; } }
	public	Game_BattleBar	BattleMode		{ get { return m_BattleMode; } }

	public void Initialise( Game_Data _gamedata )
	{
		// Full-screen dim layer, created invisible (alpha 0) and slightly overscaled.
		m_sprDarkGrey.Load ("Textures/darkgreyalpha", new Vector2( 512.0f, 386.0f ), enums._ORIGIN.Center );
		m_sprDarkGrey.Size = new Vector2( 1024.0f, 768.0f );
		m_sprDarkGrey.Alpha = 0.0f;
		m_sprDarkGrey.Scale = 1.1f;
		
		Vector2 Pos = new Vector2( (float)Screen.width / 2.0f, (float)Screen.height / 2.0f );
		
		m_sprRedHit.Load("hud/red_hit_hud.png", new Vector2( 0.0f, 0.0f ), enums._ORIGIN.TopLeft );
		m_sprRedHit.Size = new Vector2(Game.m_pInstance.m_fDesignedWidth, Game.m_pInstance.m_fDesignedHeight);
		m_sprRedHit.Alpha = 0.0f;
		
		// Battle mode splits the screen into halves. The defender flash covers the right half
		// starting at xPos and the attacker flash the left half, both sized from the real Screen
		// size, nudged 10 up and scaled 1.05.
		float xPos = (float)Screen.width/2.0f;

		m_sprRedHitDefender.Load("hud/red_hit_hud.png", new Vector2( xPos, -10.0f ), enums._ORIGIN.TopLeft );
		m_sprRedHitDefender.Size = new Vector2(xPos, (float)Screen.height);
		m_sprRedHitDefender.IgnoreScalingCalc = true;
		m_sprRedHitDefender.Alpha = 0.0f;
		m_sprRedHitDefender.Scale = 1.05f;
		
		m_sprRedHitAttacker.Load("hud/red_hit_hud.png", new Vector2( 0.0f, -10.0f ), enums._ORIGIN.TopLeft );
		m_sprRedHitAttacker.Size = new Vector2(xPos, (float)Screen.height);
		m_sprRedHitAttacker.IgnoreScalingCalc = true;
		m_sprRedHitAttacker.Alpha = 0.0f;
		m_sprRedHitAttacker.Scale = 1.05f;

		// Battle mode uses a HUD rotated by 270 and stretched along the screen height; other modes
		// use the horizontal top bar.
		if ( Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode )
		{
			m_sprTopBar.Load( "battlemode/hud.png", new Vector2( 512.0f, 384.0f ), enums._ORIGIN.Center );
			m_sprTopBar.m_RotationOffset = 270.0f;
			m_sprTopBar.IgnoreScalingCalc = true;
			m_sprTopBar.ReCalcPositionToScreenSize();
			m_sprTopBar.Size = new Vector2( (float)Screen.height, 227.0f );
		}
		else
		{
			m_sprTopBar.Load( "game_hud.png", new Vector2( 512.0f, 32.0f ), enums._ORIGIN.Center ); 
			m_sprTopBar.m_RotationOffset = 0.0f;
			m_sprTopBar.IgnoreScalingCalc = false;
		}
		
		m_sprLogo.Load( "logo.png", new Vector2( 512.0f, 140.0f ), enums._ORIGIN.Center );
		m_sprHeart.Load( "hud/heart.png", new Vector2( 39.0f, 32.0f ), enums._ORIGIN.Center );
		
		m_sprPercentageBar.Load( "Textures/whitebar", new Vector2( 0.0f, 0.0f ), enums._ORIGIN.Center );
		
		// DeleteAnims runs first so a repeated Initialise doesn't stack a second pulse. The
		// looping scale goes from 1.1, down to 0.75 at 500, up to 1.2 at 1000, then restarts at
		// 1.1.
		m_sprHeart.DeleteAnims();
		Graph.CLinear graph = new Graph.CLinear();
		graph.Add( new Vector4( 1.1f, 0.0f, 0.0f, 0.0f ), 0.0f );
		graph.Add( new Vector4( 0.75f, 0.0f, 0.0f, 0.0f ), 500.0f );
		graph.Add( new Vector4( 1.2f, 0.0f, 0.0f, 0.0f ), 1000.0f );
		graph.Loopable = true;
		m_sprHeart.Add( enums._TRANSFORM.Scale, graph );
		
		m_sprLevelText.Load( "hud/leveltext.png", new Vector2( 160.0f, 32.0f ), enums._ORIGIN.Center );
		m_sprPointsText.Load( "hud/pointstext.png", new Vector2( 780.0f, 32.0f ), enums._ORIGIN.Center );
		
		m_fntScore.InitialiseFromXml( "Textures/font_largenumbers" );
		m_fntScore.Position = new Vector2( 830.0f, 31.0f );
		m_fntScore.ScaleWidth = 0.9f;
		m_fntScore.ScaleHeight = 1.2f;
		m_fntScore.Padding = -10.0f;
		// Each font gets its text right after setup, so the HUD shows current values before the
		// first change.
		UpdateScore();

		m_fntLevel.InitialiseFromXml( "Textures/font_largenumbers" );
		m_fntLevel.Position = new Vector2( 220.0f, 31.0f );
		m_fntLevel.ScaleWidth = 0.9f;
		m_fntLevel.ScaleHeight = 1.2f;
		m_fntLevel.Padding = -10.0f;
		
		UpdateLevel();

		m_fntLives.InitialiseFromXml( "Textures/font_largenumbers" );
		m_fntLives.Position = new Vector2( 72.0f, 31.0f );
		m_fntLives.ScaleWidth = 0.9f;
		m_fntLives.ScaleHeight = 1.2f;
		m_fntLives.Padding = -10.0f;
		
		UpdateLives();
	
		// Converts 0-255 colour channels to Color's 0-1 range, e.g. 230 * fMul ≈ 0.902.
		float fMul = 1.0f / 255.0f;
		
		m_LevelBar = new Game_LevelBar();
		// Time bar 215 wide at (516, 8). It is paused so it does not drain until something clears
		// Pause, and Start does not clear it.
		m_LevelBar.Initialise( new Vector2( 516.0f, 8.0f ), 215.0f, "Textures/level_bar" );
		m_LevelBar.Pause = true;
		m_LevelBar.Graphic.Colour = new Color( fMul * 103.0f, fMul * 230.0f, fMul * 230.0f, 1.0f );
		m_LevelBar.Graphic.IgnoreScalingCalc = false;
		
		// In battle mode the time bar becomes a vertical, inverted bar beside the screen centre.
		// Its length scales with screen height against a 768 design, e.g. 306 * (1536 / 768) =
		// 612.
		if ( Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode )
		{
			m_LevelBar.Graphic.Load( "battlemode/battlebar.png" );
			m_LevelBar.Direction = enums._DIRECTION.Vertical;
			m_LevelBar.Graphic.Origin = enums._ORIGIN.TopLeft;
			m_LevelBar.Position =  (Pos) + new Vector2( 28.0f, 153.0f * Util.HeightDiv() );
			m_LevelBar.Width = 306.0f * ( (float)Screen.height / 768.0f );
			m_LevelBar.BarWidth = 22.0f;
			m_LevelBar.Invert = true;
			m_LevelBar.Graphic.IgnoreScalingCalc = true;
		}
		
		m_TargetBar = new Game_LevelBar();
		m_TargetBar.Initialise( new Vector2( 293.0f, 8.0f ), 215.0f, "Textures/level_bar" );
		m_TargetBar.Pause = true;
		// The target bar skips the time-out logic, so its TimeLeft is drawn directly as a length
		// in pixels. PreStart(215, 215) makes it exactly full width.
		m_TargetBar.IgnoreTimeCheck = true;
		m_TargetBar.Graphic.Colour = new Color( fMul * 153.0f, fMul * 255.0f, fMul * 51.0f, 1.0f );
		
		m_PlayPause = new Game_PlayPause();
		m_PlayPause.Initialise();
		
		m_LevelCompleted = new Game_LevelCompleted();
		m_LevelCompleted.Initialise();
		
		m_LevelFailed = new Game_LevelFailed();
		m_LevelFailed.Initialise();
		
		m_GameOver = new Game_GameOver();
		m_GameOver.Initialise();
		
		// Stored after the bars exist; PreStart skips bar setup while this is null.
		m_pGameData = _gamedata;
				
		for ( int i=0; i<10; i++ )
		{
			m_sprFingerClick[i] = new Sprite();
			m_sprFingerClick[i].Load( "title/transmitcircle.png", new Vector2( 0.0f, 0.0f ), enums._ORIGIN.Center );
			m_sprFingerClick[i].Colour = new Color( 1.0f / 2.0f, 0.0f, 0.0f, 1.0f / 2.0f );
			m_sprFingerClick[i].Alpha = 0.0f;
		}
		
		// Runs last, so the battle bar receives a fully built Game_Details.
		m_BattleMode.Initialise( this );
	}
	
	public void SetStartGameVariables()
	{
		// Clears any red flash still running from a previous game.
		Game.m_pInstance.MainGame.GameDetails.RedHitGraphic.DeleteAnims();
		
		LivesDefender = 3;
		LivesAttacker = 3;
		Score = 0;
		
		// With a StartLevel set, play resumes from that level's stored score and defender lives,
		// once. Otherwise play starts fresh from level 0 with a score of 0.
		Level = 0;
		if ( StartLevel > 0 )
		{
			Level = StartLevel;
			Score = StartScore;
			LivesDefender = StartLives;
			StartLevel = 0;
		}
		
		LevelMoleCount = 0;
		MolesMissed = 0;
		MolesClicked = 0;
		PercentageComplete = 0.0f;
		
		Game.m_pInstance.MainGame.WhiteFlagsHits = 0;
		Game.m_pInstance.MainGame.MedicsHit = 0;
	}
	
	/// <summary>
	/// Shows Level + 1 as two digits (Level 0 shows "01"), then caps Level at 98 so the display
	/// tops out at "99". The cap runs after the text is set.
	/// </summary>
	public void UpdateLevel()
	{
		int tmp = Level+1;
		
		m_fntLevel.Text( tmp.ToString("00") );
		
		if ( Level >= 98 )
			Level = 98;
	}
	
	public void UpdateLives()
	{
		// Running out of defender lives clamps them to 0 and moves the main game to Completed. The
		// font shows the clamped value.
		if ( LivesDefender <= 0 )
		{
			LivesDefender = 0;
			Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.Completed;
		}
		
		m_fntLives.Text( LivesDefender.ToString("0" ) );
	}

	public void UpdateLivesBattleMode()
	{
		// Only clamps both sides' lives at 0, and skips even that while the failed message is
		// showing. No text or state is changed here.
		if ( Game.m_pInstance.MainGame.State != Game_MainGame._MAINGAME.CompletedFailedMessage )
		{
			if ( LivesDefender <= 0 )
				LivesDefender = 0;
			
			if ( LivesAttacker <= 0 )
				LivesAttacker = 0;
			
		}
	}
		
	/// <summary>
	/// Resets the per-level counters and timers, disables swipe, and sizes both bars from the
	/// current Level's data.
	/// </summary>
	public void PreStart()
	{
		Game.m_pInstance.MainGame.WhiteFlagsHits = 0;
		Game.m_pInstance.MainGame.MedicsHit = 0;
		
		MolesClicked = 0;
		MolesMissed = 0;
		LevelMoleCount = 0;
		TimerTillNextMole = 0.0f;
		TimerTillNextMoleAttacker = 0.0f;
		Game.m_pInstance.GameController.AllowSwipe = false;
		
		float Percentage = 0.0f;
		
		if ( m_LevelBar != null && m_pGameData != null )
		{	
			Game_Data.LevelData LevelData = m_pGameData.LevelDataID( Level );
			
			if ( LevelData != null )
			{
				// Battle and networked games use a fixed 30 units of time, full at start. Other
				// modes take their maximum and start time from the level.
				if ( Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode || Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.MultiPlayerNetwork )
					m_LevelBar.PreStart( 30, 30 );
				else
					m_LevelBar.PreStart( LevelData.Timings.MaxStartTime, LevelData.Timings.StartTime );
				
				m_TargetBar.PreStart( 215, 215 );
				
				Percentage = LevelData.Timings.PercentageNeeded;
			}
		}
		
		Vector2 Pos = new Vector2( 0.0f, 0.0f );
		
		// The marker sits on the target bar, which starts at x 293 and is 215 wide, giving 2.15
		// pixels per percent: 60 percent needed puts it at x = 422. Without level data it stays at
		// 293.
		Pos.x = 293.0f + ( 2.15f * Percentage );
		Pos.y = 20.0f;
		
		m_sprPercentageBar.Position = Pos;
		m_sprPercentageBar.Size = new Vector2( 4.0f, 40.0f );
		
		float fMul = 1.0f / 255.0f;
		
		// Restores the target bar's green, the same colour as in Initialise.
		TargetBar.Graphic.Colour = new Color( fMul * 153.0f, fMul * 255.0f, fMul * 51.0f, 1.0f );
	}
	
	/// <summary>
	/// Clears the bars' finished and completed flags, the level's progress and the bonus and speed
	/// scores. It leaves the time bar's Pause as it is.
	/// </summary>
	public void Start()
	{
		LevelStarted = true;
		
		m_LevelBar.Start();
		m_TargetBar.Start();
		
		PercentageComplete = 0.0f;
		
		BonusScore = 0;
		SpeedScore = 0;
	}
	
	/// <summary>
	/// Starts the overlay and freezes the time bar. LevelAnimCompleted reports when the overlay is
	/// done.
	/// </summary>
	public void StartCompletedAnim()
	{
		m_LevelCompleted.Start();
		m_LevelBar.Pause = true;
	}
	
	/// <summary>
	/// Same as StartCompletedAnim for the failed overlay, read back through LevelFailedCompleted.
	/// </summary>
	public void StartFailedAnim()
	{
		m_LevelFailed.Start();
		m_LevelBar.Pause = true;
	}
	
	/// <summary>
	/// Stops music, plays the closing voice line and starts the game-over overlay.
	/// GameOverAnimCompleted turns true once that overlay's animations have run out.
	/// </summary>
	public void StartGameOverAnim()
	{
		Game.m_pInstance.MainGame.MusicStop( 0 );
		
		Game.m_pInstance.MainGame.PlaySound( "Audio/voice/thatAll01", 0.9f );
		
		m_GameOver.Start();	
	}
	
	/// <summary>
	/// Left-pads the score with zeros to eight digits, e.g. 1234 gives "00001234". A score of nine
	/// or more digits makes Length negative, which the String constructor rejects with
	/// ArgumentOutOfRangeException.
	/// </summary>
	void UpdateScore()
	{
		int Length = 8 - Score.ToString().Length;
		
		string ZeroString = new String( '0', Length );
		
		m_fntScore.Text( ZeroString + Score.ToString() );
	}
	
	/// <summary>
	/// Adds time to the level bar, and a negative value removes it. The bar clamps to 0 and its
	/// maximum when it next renders.
	/// </summary>
	public void ModifyTime( double _time )
	{
		m_LevelBar.ModifyValue( _time );	
	}
	
	public void ProcessClassInputs()
	{
		if ( m_PlayPause != null )
			m_PlayPause.Process();
	}
	
	/// <summary>
	/// Draw order is the dim layer, then the mode's HUD, then the red flash and click rings, with
	/// the three overlays last. The level bar drains only inside its Render, so in modes that reach
	/// neither HUD block (such as MultiPlayerNetwork) its time does not move.
	/// </summary>
	public void Render()
	{
		m_sprDarkGrey.Render( true );
		
		if ( (int)Game.m_pInstance.MainGame.GameType == (int)Game_MainGame._GAMETYPE.SinglePlayer )
		{
			m_sprTopBar.Render( true );
			
			if ( m_fntScore != null )
				m_fntScore.Render( true );
				
			if ( m_fntLevel != null )
				m_fntLevel.Render( true );
				
			if ( m_fntLives != null )
				m_fntLives.Render( true );
			
			if ( m_PlayPause != null )
				m_PlayPause.Render();
				
			if ( m_sprLogo != null )
				m_sprLogo.Render( true );
		
			m_sprHeart.Render( true );
			m_sprLevelText.Render( true );
			m_sprPointsText.Render( true );
			
			m_LevelBar.Render();
			m_TargetBar.Render();
			m_sprPercentageBar.Render( true );
			
		}
		
		if ( Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode )
		{	
			if ( m_sprRedHitDefender != null )
				m_sprRedHitDefender.Render( true );
			if ( m_sprRedHitAttacker != null )
				m_sprRedHitAttacker.Render( true );
			
			m_sprTopBar.Render( true );
			
			m_LevelBar.Render();
			
			m_BattleMode.Render();
		}
		
		if ( m_sprRedHit != null )
			m_sprRedHit.Render( true );
						
		for ( int i=0; i<10; i++ )
		{
			m_sprFingerClick[i].Render( true );
		}
		
		if ( m_LevelCompleted != null )
			m_LevelCompleted.Render();

		if ( m_LevelFailed != null )
			m_LevelFailed.Render();
		
		if ( m_GameOver != null )
			m_GameOver.Render();
	}
	
	public void AddFingerClick( Vector2 _position, bool allowedhit )
	{
		// Input y counts from the bottom of the screen, so it is flipped to count from the top
		// before placing the ring.
		_position.y = Screen.height - _position.y;
		
		// The ring grows from 0.25 to 1.25 over 750 while fading in to 0.5 by 150 and out to 0 by
		// 750. Both graphs remove themselves when done.
		Graph.CLinear TempGraph = new Graph.CLinear();
		TempGraph.Add( new Vector4( (1.0f / 4.0f), 0.0f, 0.0f, 0.0f ), 0.0f );
		TempGraph.Add( new Vector4( (1.0f / 4.0f) + (1.0f), 0.0f, 0.0f, 0.0f ), 250.0f + 500.0f );
		TempGraph.DeleteWhenFinished = true;
		TempGraph.Loopable = false;
		
		m_sprFingerClick[m_FingerClickCount].Add( enums._TRANSFORM.Scale, TempGraph );
		
		TempGraph = new Graph.CLinear();
		TempGraph.Add( new Vector4( 0.0f, 0.0f, 0.0f, 0.0f ), 0.0f );
		TempGraph.Add( new Vector4( (1.0f / 2.0f), 0.0f, 0.0f, 0.0f ), 150.0f );
		TempGraph.Add( new Vector4( (0.0f), 0.0f, 0.0f, 0.0f ), 250.0f + 500.0f );
		TempGraph.DeleteWhenFinished = true;
		TempGraph.Loopable = false;
		
		m_sprFingerClick[m_FingerClickCount].Add( enums._TRANSFORM.Fade, TempGraph );
		m_sprFingerClick[m_FingerClickCount].Position = _position;
		m_sprFingerClick[m_FingerClickCount].IgnoreScalingCalc = true;
		
		float Mul = 1.0f / 2.0f;
		
		// Green for an allowed hit, red otherwise, both at half strength.
		if ( allowedhit )
			m_sprFingerClick[m_FingerClickCount].Colour = new Color( 0.0f, Mul , 0.0f, Mul );
		else
			m_sprFingerClick[m_FingerClickCount].Colour = new Color( Mul , 0.0f, 0.0f, Mul );
			
		// The eleventh click reuses slot 0, adding new graphs to that sprite even if its last ring
		// is still playing.
		++m_FingerClickCount;
		
		if ( m_FingerClickCount >= 10 ) 
			m_FingerClickCount = 0;
		
		// Every click also pushes the battle bar, whatever the game type. A tap on the right half
		// (x at or past half width) moves it by -2 and reports side 0; a tap on the left half
		// moves it by +2 and reports side 1.
		if ( _position.x >= (float)Screen.width / 2.0f )
		{
			BattleMode.BarPosition -= 2;
			BattleMode.StoredBarPosition -= 2;
			BattleMode.RedrawBattleBar();
			
			BattleMode.MissedEverything( 0 );
		}
		else
		{
			BattleMode.BarPosition += 2;
			BattleMode.StoredBarPosition += 2;
			BattleMode.RedrawBattleBar();
			
			BattleMode.MissedEverything( 1 );
		}
	}
}
