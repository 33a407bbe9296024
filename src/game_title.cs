/*
 * Runs the title screen. Initialise loads the menu sprites, button hit areas, high score table,
 * looping title music and a smoke particle effect. Render is the per-frame entry point: it draws
 * whatever m_State selects and, in the main menu state, checks each touch against the buttons.
 * Render reads audioSrc.audio, so Initialise has to run first. The Play, Battle Mode and Resume
 * buttons hand control to the main game by setting Game.m_pInstance.State to LoadMainGame, and
 * each one zeroes the resume values kept in PlayerPrefs.
 */
using UnityEngine;

public class Game_Title {

	/// <summary>
	/// Holds a finished game's score and level. Render only tries to add them to the table while
	/// EnableHighScoreDisplay is true, and clears the flag once the score has been placed.
	/// </summary>
	public class StoreHighScore {
		private bool	m_EnableHighScoreDisplay = false;
		private int 	m_Score = 0;
		private int 	m_Level = 0;

			public StoreHighScore() {}

			public bool EnableHighScoreDisplay { get { return m_EnableHighScoreDisplay; } set { m_EnableHighScoreDisplay = value; } }
			public int	Score { get { return m_Score; } set { m_Score = value; } }
			public int	Level { get { return m_Level; } set { m_Level = value; } }
	}

	private	GameObject audioSrc;
	private	AudioClip musicClip;

	private	Game_HighScore	m_HighScore = new Game_HighScore();

	private	Sprite	m_sprTank = new Sprite();
	private	Sprite	m_sprButtons = new Sprite();
	private	Sprite	m_sprExit = new Sprite();
	private	Sprite	m_sprCornerBlock = new Sprite();
	private	Sprite	m_sprStar = new Sprite();
	private	Sprite	m_sprVs = new Sprite();
	private	Sprite	m_sprDarkButton = new Sprite();
	private	Sprite	m_sprBack = new Sprite();
	private Sprite m_sprLogo = new Sprite();

	private	HotSpot	m_hspPlay = new HotSpot();
	private	HotSpot	m_hspHighScore = new HotSpot();
	private	HotSpot	m_hspHelpBtn = new HotSpot();
	private	HotSpot	m_hspResumeBtn = new HotSpot();
	private	HotSpot	m_hspExitBtn = new HotSpot();
	private	HotSpot	m_hspBattleModeBtn = new HotSpot();
	private	HotSpot	m_hspClearHighscores = new HotSpot();

	private	UIParticleSystem	m_System = new UIParticleSystem();

	/// <summary>
	/// Going by the switch in Render: 0 is the main menu, 1 high scores, 2 help and 3 high score
	/// entry. Any other value draws nothing, and its touches are ignored.
	/// </summary>
	private	int		m_State = 0;
	/// <summary>
	/// A value above zero means a saved game can be resumed. Render reloads it from PlayerPrefs on
	/// every frame while the ResumeLevel key exists.
	/// </summary>
	private	int		m_StartLevel = 0;
	private	int		m_StartLives = 0;
	private	int		m_StartScore = 0;

	/// <summary>
	/// Makes m_pHelp.Initialise run once, on the first Render rather than in Initialise.
	/// </summary>
	private	bool	m_HelpLoaded = false;

	private	StoreHighScore m_StoreHighscoreData = new StoreHighScore();

	private Helpv2 m_pHelp = new Helpv2();

		// Use this for initialization
		public void Initialise () {
			// The background is centred at 512,384 and the panel is anchored bottom-right at
			// 1024,768, so the layout is a 1024 by 768 screen.
			m_sprBack.Load("menu/background.png", new Vector2(512f, 384f), enums._ORIGIN.Center);
			m_sprLogo.Load ("logo.png", new Vector2 (512f, 90f), enums._ORIGIN.Center);
			m_sprTank.Load("menu/tank.png", new Vector2(420f, 448f), enums._ORIGIN.Center);
			m_sprStar.Load("menu/star.png", new Vector2(899f, 293f), enums._ORIGIN.Center);
			m_sprVs.Load("menu/vs.png", new Vector2(899f, 390f), enums._ORIGIN.Center);
			m_sprDarkButton.Load("menu/darkbutton.png", new Vector2(899f, 520f), enums._ORIGIN.Center);

			// Every button area starts at x=806 and is 194 by 66. They are stacked by y: exit at
			// 17, then play 302, battle 395, resume 488, high score 581 and help 674. Apart from
			// exit, each is 93 below the one before it.
			m_hspPlay.AddArea(new Rect(806f, 302f, 194f, 66f), false);

			m_hspHighScore.AddArea(new Rect(806f, 581f, 194f, 66f), false);

			m_hspHelpBtn.AddArea(new Rect(806f, 674f, 194f, 66f), false);

			m_hspResumeBtn.AddArea(new Rect(806f, 488f, 194f, 66f), false);

			m_hspExitBtn.AddArea(new Rect(806f, 17f, 194f, 66f), false);

			m_hspBattleModeBtn.AddArea(new Rect(806f, 395f, 194f, 66f), false);

			// The table is initialised, created, positioned and then loaded, in that order, before
			// Render first uses it.
			m_HighScore.Initialise();
			m_HighScore.Create(9, 1000, 250);
			m_HighScore.Position(new Vector2(60f, 106f), new Vector2(523f, 107f));
			m_HighScore.Load();

			m_sprButtons.Load("menu/panel.png", new Vector2(1024f, 768f), enums._ORIGIN.BottomRight);
			m_sprCornerBlock.Load("menu/panel_top.png", new Vector2(1024f, 0f), enums._ORIGIN.TopRight);
			m_sprExit.Load("mainexit.png", new Vector2(978f, 53f), enums._ORIGIN.Center);
			Graph.CLinear lin = new Graph.CLinear();
			lin.Add( new Vector4(0, 0, 0, 0), 0.0f);
			lin.Add( new Vector4(0.5f, 0, 0, 0), 2000.0f);
			lin.Loopable = false;
			lin.DeleteWhenFinished = true;

			musicClip = Resources.Load("Audio/themes/titleScore", typeof(AudioClip)) as AudioClip;

			// GameObject.Find returns null when no object named Audio exists, and the next line
			// would then throw a NullReferenceException.
			audioSrc = GameObject.Find("Audio");
			audioSrc.audio.clip = musicClip;
			audioSrc.audio.Play();
			audioSrc.audio.loop = true;

			// A 64 by 64 area at the origin that wipes the high score table when touched in the
			// main menu.
			m_hspClearHighscores.AddArea(new Rect(0f, 0f, 64f, 64f), false);


			// Load Particle System
			m_System.Count = 10;
			// Ten smoke particles, each living between 1.6 and 3.2. Each drifts sideways between
			// -2 and 2 and vertically between -50 and -70.
			m_System.Life.Set(1.6f, 3.2f);
			m_System.SetTexture("Textures/smoke");
			m_System.Position = new Vector2(190.0f, 197.0f);
			m_System.Direction = new minmaxVector2( new minmaxFloat(-2.0f, 2.0f), new minmaxFloat(-50.0f, -70.0f) );

				// Alpha rises from 0 to 0.3 between keys 0 and 0.16, holds at 0.3 until 0.6, then
				// falls back to 0 at 1.0, so each puff fades in and out.
				Graph.CLinear	alphaTable = new Graph.CLinear();
				alphaTable.Add( new Vector4(0.0f, 0, 0, 0), 0.0f);
				alphaTable.Add( new Vector4(0.3f, 0, 0, 0), 0.16f);
				alphaTable.Add( new Vector4(0.3f, 0, 0, 0), 0.6f);
				alphaTable.Add( new Vector4(0.0f, 0, 0, 0), 1.0f);
				alphaTable.Loopable = false;
				alphaTable.DeleteWhenFinished = true;

				m_System.AddAlphaTable( alphaTable );

				// Scale grows from 0.8 at key 0 to 4.0 at key 1, so each puff widens as it ages.
				Graph.CLinear	scaleTable = new Graph.CLinear();
				scaleTable.Add( new Vector4(0.8f, 0, 0, 0), 0.0f);
				scaleTable.Add( new Vector4(4.0f, 0, 0, 0), 1.0f);
				scaleTable.Loopable = false;
				scaleTable.DeleteWhenFinished = true;

				m_System.AddScaleTable(scaleTable);

		}

		public Game_HighScore HighScore {
			get { return m_HighScore; }
		}

		public GameObject AudioSrc {
			get { return audioSrc; }
			set { audioSrc = value; }
		}

		public AudioClip	MusicClip {
			get { return musicClip; }
			set { musicClip = value; }
		}

		public int	State {
			get { return m_State; }
			set { m_State = value; }
		}

		public int	StartLevel {
			get { return m_StartLevel; }
			set { m_StartLevel = value; }
		}

		public int	StartLives {
			get { return m_StartLives; }
			set { m_StartLives = value; }
		}

		public int StartScore {
			get { return m_StartScore; }
			set { m_StartScore = value; }
		}

		public StoreHighScore	StoreHighscoreData { get { return m_StoreHighscoreData; } }

		/// <summary>
		/// Drawing and input handling both happen here, so a change to m_State during the touch
		/// loop first shows on the next frame.
		/// </summary>
		public void Render () {
			if( m_HelpLoaded == false ) {
				m_pHelp.Initialise();
				m_HelpLoaded = true;
			}

				// The buttons write zeros instead of deleting these keys. After Play, for example,
				// ResumeLevel stays at 0, so StartLevel reads back as 0 and the resume option is
				// disabled.
				if( PlayerPrefs.HasKey("ResumeLevel") == true ) {
					StartLevel = PlayerPrefs.GetInt("ResumeLevel");
					StartScore = PlayerPrefs.GetInt("ResumeScore");
					StartLives = PlayerPrefs.GetInt("ResumeLives");
				}

			// A position of -1 means the score did not make the table. Any other value switches
			// the music to the drum loop, opens the letter keyboard at that row, clears the flag
			// and moves to state 3.
			if( StoreHighscoreData.EnableHighScoreDisplay == true ) {
				int Position = Game.m_pInstance.Title.HighScore.InsertScore(string.Empty, StoreHighscoreData.Score, StoreHighscoreData.Level);

				if( Position > -1 ) {
					audioSrc.audio.Stop();

					musicClip = Resources.Load("Audio/themes/drumMarch_loop", typeof(AudioClip)) as AudioClip;
					audioSrc = GameObject.Find("Audio");
					audioSrc.audio.clip = musicClip;
					audioSrc.audio.Play();
					audioSrc.audio.loop = true;

					Game.m_pInstance.KeyboardEntry.ShowPage("letters", Position, true);

					StoreHighscoreData.EnableHighScoreDisplay = false;

					m_State = 3;
				}
			}

			// The buttons that leave the title stop the music. This restarts it whenever it is not
			// playing, for example on returning to the title.
			if( audioSrc.audio.isPlaying == false ) {
				audioSrc.audio.Play();
				audioSrc.audio.loop = true;
			}

			// Draw the Main Menu
			switch( m_State ) {
				case 0: // Display 'Main Menu'
					m_sprBack.Render(true);
					m_sprLogo.Render (true);
					m_sprTank.Render(true);
					m_sprCornerBlock.Render(true);
					m_sprButtons.Render(true);


					m_sprStar.Render(true);
					m_sprVs.Render(true);

					// The dark button is centred at 899,520, close to the resume area's centre of
					// 903,521. It is drawn over the resume button when no saved level exists,
					// matching the StartLevel check in the resume handler.
					if( StartLevel <= 0 ) {
						m_sprDarkButton.Render(true);
					}

					m_sprExit.Render(true);

					m_System.Render(true);
					
					break;

				case 1: // Display 'High Scores'
					if( m_HighScore != null ) {
						m_HighScore.DisableBackButton = false;
						m_HighScore.Render();
					}

					break;

				case 2: // Display 'Instructions'
					if( m_pHelp != null ) {
						m_pHelp.Render();
					}

					break;

				case 3:	// Now display the high score entry

					break;
			}

			Game_Controller.CTouch	Touch = null;

			// Deal with touches
			for( int a = 0; a < Game.m_pInstance.GameController.HowManyTouches(); a++ ) {
				Touch = Game.m_pInstance.GameController.TouchData(a);

				// Deal with user input
				if( m_State == 0 ) {
					// If Clear Highscores button is touched then...
					if( m_hspClearHighscores.Check( Touch.m_vPosition.x, Touch.m_vPosition.y, true ) == true ) {
						m_HighScore.Clear();
					}

					// If 'Battle Mode' is touched
					if( m_hspBattleModeBtn.Check( Touch.m_vPosition.x, Touch.m_vPosition.y, true ) == true ) {
						// Battle mode resets the bar position and its handicap offset, then
						// redraws the bar and works out a new handicap before loading starts.
						Game.m_pInstance.MainGame.GameDetails.IsGameResumed = false;
						Game.m_pInstance.MainGame.GameDetails.BattleMode.BarPositionHandicapOffset = 0;
						Game.m_pInstance.MainGame.GameDetails.BattleMode.BarPosition = 0;
						Game.m_pInstance.MainGame.GameDetails.BattleMode.RedrawBattleBar();
						Game.m_pInstance.MainGame.GameDetails.BattleMode.CalcNewHandicap();
						m_pHelp.RemoveTextures();
						Game.m_pInstance.MainGame.FirstLevelPlayed = true;
						Game.m_pInstance.State = Game._STATE.LoadMainGame;
						audioSrc.audio.Stop();

						// Starting a new game discards any saved resume point, so the next title
						// visit shows the dark button.
						PlayerPrefs.SetInt("ResumeLevel", 0);
						PlayerPrefs.SetInt("ResumeScore", 0);
						PlayerPrefs.SetInt("ResumeLives", 0);
						PlayerPrefs.Save();

						Touch.Clear();

						Game.m_pInstance.MainGame.GameType = Game_MainGame._GAMETYPE.BattleMode;
					}

					// If 'PLAY' is touched then...
					if( m_hspPlay.Check( Touch.m_vPosition.x, Touch.m_vPosition.y, true ) == true ) {
						Game.m_pInstance.MainGame.GameDetails.IsGameResumed = false;
						m_pHelp.RemoveTextures();
						Game.m_pInstance.MainGame.FirstLevelPlayed = true;
						Game.m_pInstance.State = Game._STATE.LoadMainGame;
						audioSrc.audio.Stop();

						PlayerPrefs.SetInt("ResumeLevel", 0);
						PlayerPrefs.SetInt("ResumeScore", 0);
						PlayerPrefs.SetInt("ResumeLives", 0);
						PlayerPrefs.Save();

						Touch.Clear();

						Game.m_pInstance.MainGame.GameType = Game_MainGame._GAMETYPE.SinglePlayer;
						
					}

					// If 'Resume Level' is touched then...
					if( m_hspResumeBtn.Check( Touch.m_vPosition.x, Touch.m_vPosition.y, true ) == true ) {
						// The saved values are copied from the fields, which were read earlier,
						// into GameDetails. Zeroing PlayerPrefs afterwards therefore does not
						// affect the game being resumed.
						if( StartLevel > 0 ) {
							Game.m_pInstance.MainGame.GameDetails.IsGameResumed = true;
							Game.m_pInstance.MainGame.FirstLevelPlayed = true;
							Game.m_pInstance.State = Game._STATE.LoadMainGame;
							audioSrc.audio.Stop();

							Game.m_pInstance.MainGame.GameDetails.StartLevel = StartLevel;
							Game.m_pInstance.MainGame.GameDetails.StartLives = StartLives;
							Game.m_pInstance.MainGame.GameDetails.StartScore = StartScore;

							PlayerPrefs.SetInt("ResumeLevel", 0);
							PlayerPrefs.SetInt("ResumeLives", 0);
							PlayerPrefs.SetInt("ResumeScore", 0);
							PlayerPrefs.Save();

							Touch.Clear();

							Game.m_pInstance.MainGame.GameType = Game_MainGame._GAMETYPE.SinglePlayer;
						}
					}

					// If 'High Score' is touched then...
					if( m_hspHighScore.Check( Touch.m_vPosition.x, Touch.m_vPosition.y, true ) == true ) {
						Touch.Clear();
						// Opened from the menu, the table hides its play-again button, while the
						// back button is enabled when it is drawn in state 1.
						HighScore.EnabledPlayAgainButton = false;
						m_State = 1;
					}

					// If 'HELP' is touched then...
					if( m_hspHelpBtn.Check( Touch.m_vPosition.x, Touch.m_vPosition.y, true ) == true ) {
						Touch.Clear();
						// Help is started before the state switches, so it is ready when state 2
						// is drawn on the next frame.
						m_pHelp.Start();
						m_State = 2;
					}

					// If 'EXIT' is touched then...
					if( m_hspExitBtn.Check( Touch.m_vPosition.x, Touch.m_vPosition.y, true ) == true ) {
						// The ad is closed before quitting. Application.Quit has no effect inside
						// the Unity editor.
						AdLooperAndroid.closeAd ( false );
						Application.Quit();
					}
				}

				// Deal with the 'High Score'
				if( m_State == 1 ) {
				}

				// Deal with the 'Help'
				if( m_State == 2 ) {
				}

				// Deal with the 'High Score Entry'
				if( m_State == 3 ) {

				}
			}
		}
}
