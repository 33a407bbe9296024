using UnityEngine;
using System.Collections.Generic;

public class Game_MainGame
{
	/// <summary>
	/// Top-level states stepped by Process once per frame. Process has no case for SummaryScreen:
	/// while in it, Render draws the summary and the machine waits until State is assigned through
	/// the public property. The ExitSummaryScreen values are one-frame states that call Restart,
	/// which moves to PreCountDown.
	/// </summary>
	public enum _MAINGAME
	{
		None,
		Loading,
		PreCountDown,
		CountDownTimer,
		Playing,
		Completed,
		CompletedFailedMessage,
		CompletedFailed,
		CompletedPassed,
		CompletedAnim,
		CompletedAnimFinished,
		GameOver,
		SummaryScreen,
		ExitSummaryScreen,
		ExitSummaryScreenSameLevel,
		QuitGame
	};

	/// <summary>
	/// SinglePlayer and MultiPlayerNetwork share the upright layout, hotspot shapes and
	/// StandardAnim. BattleMode uses rotated sprites, RotatedAnim, separate defender and attacker
	/// lists, and a second spawn timer for the attacker side.
	/// </summary>
	public enum _GAMETYPE
	{
		SinglePlayer,
		BattleMode,
		MultiPlayerNetwork
	};

	/// <summary>
	/// Per-hole lifecycle. ProcessMoles moves a mole from GoingUp to Upright to DeductTime by the
	/// key index of its position animation, then to GoingDown and back to Static. Pressed marks a
	/// final hit, ThrowingHat the general's hat animation, and TurnedOff a mole pulled down by
	/// ForceMolesOff.
	/// </summary>
	public enum MoleState
	{
		Static,
		GoingUp,
		Upright,
		GoingDown,
		ThrowingHat,
		TurnedOff,
		Finished,
		DeductTime,
		Pressed,
		Parachute,
		WhiteFlag
	};

	/// <summary>
	/// One record per layout hole, created by LoadLevel and reused for every mole that appears in
	/// that hole. Its sprites are allocated once here and reloaded with new textures and animations
	/// on each spawn, so replacing a sprite object would detach it from the stage lists it was
	/// registered in.
	/// </summary>
	public class MoleData
	{
		private Game_Data.Mole m_Mole;
		private MoleState m_State;
		private bool m_FiredGun;
		private bool m_AllowedToBeClicked;
		/// <summary>
		/// Set by the animation setup when the level's white-flag roll passes. Hitting a flagged
		/// mole subtracts its points instead of adding them, and flagged gunners never fire.
		/// </summary>
		private bool m_DoWehaveWhiteFlag = false;
		private HotSpot m_Collision;
		/// <summary>
		/// Reset from MolePtr.HitPoints on every spawn and decremented once per touching frame in
		/// ProcessMoles; the mole is finished when it reaches zero or below.
		/// </summary>
		private int m_HitPointsLeft;
		/// <summary>
		/// True for moles created by a frenzy wave. These do not add to LevelMoleCount and are not
		/// moved from DeductTime to GoingDown.
		/// </summary>
		private bool m_BonusMole;

		/// <summary>
		/// Index of this hole in the layout's item list, not in the defender or attacker list,
		/// because LoadLevel numbers every layout item in order. GetActualHolePosition and the
		/// fixed per-hole screen positions use it, and in battle mode IDs below 8 face one side and
		/// the rest the other.
		/// </summary>
		private int m_ID = -1;
		private bool m_AreWeDefender = true;
		private Sprite m_BaseGraphic = new Sprite();
		private Sprite m_HatGraphic = new Sprite();
		private Sprite m_FaceGraphic = new Sprite();
		private Sprite m_MiscOverlay = new Sprite();
		private Sprite m_BonusOverlay = new Sprite();
		private Sprite m_StarsOverlay = new Sprite();
		private Sprite m_MuzzleFlash = new Sprite();
		/// <summary>
		/// Starts at a random frame from 0 to 14 so the star overlays of different moles are out of
		/// step; ProcessMoles advances it on each star tick and wraps it to 0 when it reaches 19.
		/// </summary>
		private int m_FrameCount = Random.Range(0, 15);

		/// <summary>
		/// The two halves shown in place of BaseGraphic when a bullybeef mole is hit; they stay
		/// hidden otherwise.
		/// </summary>
		private Sprite m_SplitLeft = new Sprite();
		private Sprite m_SplitRight = new Sprite();

		public Game_Data.Mole MolePtr
		{
			get { return m_Mole; }
			set { m_Mole = value; }
		}

		public MoleState State
		{
			get { return m_State; }
			set { m_State = value; }
		}

		public int ID
		{
			get { return m_ID; }
			set { m_ID = value; }
		}

		public bool AreWeDefender
		{
			get { return m_AreWeDefender; }
			set { m_AreWeDefender = value; }
		}

		public bool FiredGun
		{
			get { return m_FiredGun; }
			set { m_FiredGun = value; }
		}

		public bool AllowedToBeClicked
		{
			get { return m_AllowedToBeClicked; }
			set { m_AllowedToBeClicked = value; }
		}

		public bool DoWehaveWhiteFlag
		{
			get { return m_DoWehaveWhiteFlag; }
			set { m_DoWehaveWhiteFlag = value; }
		}

		public Sprite BaseGraphic
		{
			get { return m_BaseGraphic; }
			set { m_BaseGraphic = value; }
		}

		public Sprite HatGraphic
		{
			get { return m_HatGraphic; }
			set { m_HatGraphic = value; }
		}

		public Sprite FaceGraphic
		{
			get { return m_FaceGraphic; }
			set { m_FaceGraphic = value; }
		}

		public Sprite MiscOverlay
		{
			get { return m_MiscOverlay; }
			set { m_MiscOverlay = value; }
		}

		public Sprite BonusOverlay
		{
			get { return m_BonusOverlay; }
			set { m_BonusOverlay = value; }
		}

		public Sprite StarsOverlay
		{
			get { return m_StarsOverlay; }
			set { m_StarsOverlay = value; }
		}

		public Sprite MuzzleFlash
		{
			get { return m_MuzzleFlash; }
			set { m_MuzzleFlash = value; }
		}

		public HotSpot HotSpotCollision
		{
			get { return m_Collision; }
			set { m_Collision = value; }
		}

		public int HitPointsLeft
		{
			get { return m_HitPointsLeft; }
			set { m_HitPointsLeft = value; }
		}

		public bool BonusMole
		{
			get { return m_BonusMole; }
			set { m_BonusMole = value; }
		}

		public int FrameCount
		{
			get { return m_FrameCount; }
			set { m_FrameCount = value; }
		}

		public Sprite SplitLeft
		{
			get { return m_SplitLeft; }
			set { m_SplitLeft = value; }
		}

		public Sprite SplitRight
		{
			get { return m_SplitRight; }
			set { m_SplitRight = value; }
		}
	};


	private _GAMETYPE m_GameType;
	/// <summary>
	/// Counts hits on flagged moles; in single player DeductTime also adds one when a medic leaves
	/// unhit.
	/// </summary>
	private int m_WhiteFlagsHits;
	private int m_MedicsHit;
	/// <summary>
	/// While true, normal timed spawning stops, ProcessWave runs, missed taps are not penalised,
	/// hats are hidden on new moles, and hits do not change the level time or MolesClicked.
	/// </summary>
	private bool m_RunningWaveBonus;

	private Game_Data.LevelLayout m_LevelLayoutPtr;

	private GUIStyle m_pStyle;

	private Game_Details m_pGameDetails;
	private Game_SceneRendering m_GameScene;
	private Game_Countdown m_CountDown;
	private Game_MoleScores m_MoleScores;
	private _MAINGAME m_State;
	private Game_Summary m_Summary;
	private Game_GunnerBar m_GunnerBar;
	/// <summary>
	/// Multiplies the volume of every sound effect; EnableSound sets it to 1 or 0. Music sources do
	/// not use it.
	/// </summary>
	private float m_GlobalSoundVolume;
	/// <summary>
	/// ExitSummaryScreen advances the level only while this is false and the score is non-zero.
	/// </summary>
	private bool m_FirstLevelPlayed;

	// Sound
	private GameObject audioSrc;
	private AudioClip gunFiringClip;
	private AudioClip missedClip;
	private AudioClip AudioClip1, AudioClip2, AudioClip3, AudioClip4, AudioClip5, AudioClip6, AudioClip7, AudioClip8, AudioClip9, AudioClip10;
	/// <summary>
	/// Pool of effect sources on the Audio object. AddAudioID cycles m_AudioID through 0 to 4, so
	/// successive effects go to different sources and a new sound does not cut off the one just
	/// started.
	/// </summary>
	private AudioSource[] audioComp = new AudioSource[10];
	private int m_AudioID;
	/// <summary>
	/// Selects which clip field PlaySound loads into; it cycles through 0 to 4 after each call.
	/// </summary>
	private int m_AudioClipID;

	/// <summary>
	/// Two music sources kept apart from the effect pool; StartNewGame starts index 0, and
	/// MusicStop, MusicSpeed and MusicVolume take the index.
	/// </summary>
	private AudioSource[] musicComp = new AudioSource[2];
	private AudioClip musicClip1;

	/// <summary>
	/// Counts down by FrameTick; each time it reaches zero, ProcessMoles advances every mole's star
	/// frame and resets it to 0.04.
	/// </summary>
	private float m_StarUpdateTimer;

	/// <summary>
	/// Scratch lists rebuilt in every ProcessMoles call. The first two are parallel, so the clicked
	/// mole at index n was hit at the position at index n; the third holds touches that hit
	/// nothing, for finger marks.
	/// </summary>
	private List<MoleData> m_MolesClicked = new List<MoleData>();
	private List<Vector2> m_MolesClickedClickPosition = new List<Vector2>();
	private List<Vector2> m_MissedClicks = new List<Vector2>();

	// Parachute
	private Game_Parachute m_pParachuteData;

	/// <summary>
	/// m_pMoles is a cursor, not a third list. Every loop reassigns it to the defender or attacker
	/// list first, and CreateMole, FreeMoleAnims, ResetMoleRotation and ProcessRunningWave act on
	/// whatever it points at.
	/// </summary>
	private List<MoleData> m_pMolesDefender;
	private List<MoleData> m_pMolesAttacker;
	private List<MoleData> m_pMoles;
	private List<Game_Data.Mole> m_MoleListPtr;
	/// <summary>
	/// Frenzy state. m_MoleWaveCount indexes the chosen wave array and stays within 0 to 7 while
	/// spawning; m_WaveMoleTimer counts down m_TimeBetweenMole between spawns; m_DisableWave stops
	/// spawning after eight; m_WaveCount counts completed rounds against m_MaxWaveCount.
	/// </summary>
	private int m_MoleWaveCount;
	private float m_TimeBetweenMole;
	private float m_WaveMoleTimer;
	private int m_MoleWaveID;
	private bool m_DisableWave;
	private int m_MaxWaveCount;
	private int m_WaveCount;
	private _WaveState m_WaveState;

	/// <summary>
	/// Hole orders for a frenzy round. Each array holds 0 to 7 once, so a full round uses eight
	/// holes exactly once.
	/// </summary>
	private int[] m_Wave1;
	private int[] m_Wave2;
	private int[] m_Wave3;
	/// <summary>
	/// Banner shown while a frenzy starts and ends; its animations finishing is what moves
	/// _WaveState on.
	/// </summary>
	private Sprite m_sprFrenzyStart;

	/// <summary>
	/// StartText and EndText wait for the banner animations to finish; RunningWave spawns wave
	/// moles; None is idle.
	/// </summary>
	private enum _WaveState
	{
		None,
		StartText,
		RunningWave,
		EndText
	};

	/// <summary>
	/// Creates only objects that need no scene. Game details, scene rendering, countdown, scores
	/// and audio are created in Initiailise, so that call must come before anything else that uses
	/// them.
	/// </summary>
	public Game_MainGame()
	{
		m_MoleListPtr = new List<Game_Data.Mole>();

		m_pParachuteData = new Game_Parachute();
		m_pMolesDefender = new List<MoleData>();
		m_pMolesAttacker = new List<MoleData>();

		// Delay between frenzy spawns, in the same units as FrameTick.
		m_TimeBetweenMole = 0.03f;

		// Default only; InitialiseWave replaces it with the level's FrenzyWaves.
		m_MaxWaveCount = 2;
		m_Wave1 = new int [] { 0, 1, 2, 3, 4, 5, 6, 7 };
		m_Wave2 = new int [] { 0, 2, 5, 7, 1, 6, 3, 4 };
		m_Wave3 = new int [] { 0, 3, 5, 1, 4, 6, 2, 7 };

		m_sprFrenzyStart = new Sprite();

		m_pStyle = new GUIStyle();

		m_Summary = new Game_Summary();

		m_GunnerBar = new Game_GunnerBar();

		m_GlobalSoundVolume = 1.0f;
	}

	/// <summary>
	/// Holds a running total of the level's mole percentages, not one mole's own share. CreateMole
	/// picks the first entry whose total is at least its roll.
	/// </summary>
	private class MolePercentageData
	{
		public float m_Percentage;
		public int m_ID;
		public string m_Name;

		public MolePercentageData(float _percent, int _id, string _name)
		{
			m_Percentage = _percent;
			m_ID = _id;
			m_Name = _name;
		}
	};

	public _GAMETYPE GameType
	{
		get { return m_GameType; }
		set { m_GameType = value; }
	}

	public int WhiteFlagsHits
	{
		get { return m_WhiteFlagsHits; }
		set { m_WhiteFlagsHits = value; }
	}

	public int MedicsHit
	{
		get { return m_MedicsHit; }
		set { m_MedicsHit = value; }
	}

	public bool RunningWaveBonus
	{
		get { return m_RunningWaveBonus; }
		set { m_RunningWaveBonus = value; }
	}

	public Game_Data.LevelLayout LevelLayoutPtr
	{
		get { return m_LevelLayoutPtr; }
		set { m_LevelLayoutPtr = value; }
	}

	public Game_Details GameDetails
	{
		get { return m_pGameDetails; }
	}

	public Game_SceneRendering GameSceneRendering
	{
		get { return m_GameScene; }
	}

	public Game_MoleScores MoleScores
	{
		get { return m_MoleScores; }
	}

	public _MAINGAME State
	{
		get { return m_State; }
		set { m_State = value; }
	}

	public Game_Summary Summary
	{
		get { return m_Summary; }
		set { m_Summary = value; }
	}

	public bool FirstLevelPlayed
	{
		get { return m_FirstLevelPlayed; }
		set { m_FirstLevelPlayed = value; }
	}

	/// <summary>
	/// Creates the per-session objects and twelve AudioSources on the scene object named Audio.
	/// GameObject.Find returns null when no such object exists, and AddComponent then fails. Each
	/// call adds twelve more components to that object.
	/// </summary>
	public void Initiailise()
	{
		m_pGameDetails = new Game_Details();
		m_GameScene = new Game_SceneRendering();
		m_CountDown = new Game_Countdown();
		m_MoleScores = new Game_MoleScores();

		Debug.Log("Adlooper showXpromoAd in initialise call ");
		// Ad request made on every call to this method.
		AdLooperAndroid.showXpromoAd(1);

		m_MoleScores.Initialise();

		Summary.Initialise();

		m_GunnerBar.Initialise();

		// Sound
		gunFiringClip = Resources.Load("Audio/bullet_firing", typeof(AudioClip)) as AudioClip;
		missedClip = Resources.Load("Audio/ricochet", typeof(AudioClip)) as AudioClip;

		// Ten effect sources first, then two music sources, all on the same object; the arrays
		// keep them apart.
		m_AudioID = 0;
		audioSrc = GameObject.Find("Audio");
		audioComp[0] = audioSrc.AddComponent<AudioSource>();
		audioComp[1] = audioSrc.AddComponent<AudioSource>();
		audioComp[2] = audioSrc.AddComponent<AudioSource>();
		audioComp[3] = audioSrc.AddComponent<AudioSource>();
		audioComp[4] = audioSrc.AddComponent<AudioSource>();
		audioComp[5] = audioSrc.AddComponent<AudioSource>();
		audioComp[6] = audioSrc.AddComponent<AudioSource>();
		audioComp[7] = audioSrc.AddComponent<AudioSource>();
		audioComp[8] = audioSrc.AddComponent<AudioSource>();
		audioComp[9] = audioSrc.AddComponent<AudioSource>();

		// Music
		musicComp[0] = audioSrc.AddComponent<AudioSource>();
		musicComp[1] = audioSrc.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Clears the frenzy flag, resets game variables, and starts the in-game theme looping on music
	/// source 0 at half volume and normal pitch; the frenzy later raises both and then restores
	/// them.
	/// </summary>
	public void StartNewGame()
	{
		RunningWaveBonus = false;
		m_pGameDetails.SetStartGameVariables();

		// Set and play music
		musicClip1 = Resources.Load("Audio/themes/in-game", typeof(AudioClip)) as AudioClip;
		
		musicComp[0].clip = musicClip1;
		musicComp[0].volume = 0.5f;
		musicComp[0].Play();
		musicComp[0].loop = true;
		musicComp[0].pitch = 1.0f;
	}

	/// <summary>
	/// Builds one MoleData per item of layout 0, splits them into defender and attacker lists, and
	/// registers their sprites on the stage layers. It ends in SummaryScreen rather than
	/// PreCountDown, so play begins only after State becomes ExitSummaryScreen or
	/// ExitSummaryScreenSameLevel, which call Restart.
	/// </summary>
	public void LoadLevel()
	{
		if(GameType == _GAMETYPE.BattleMode)
		{
			// Battle mode always plays level data 0.
			Game.m_pInstance.MainGame.GameDetails.Level = 0;
		}
		
		m_State = _MAINGAME.Loading;
		// LevelMoleCount counts normal moles spawned this level and is the divisor for the target
		// bar in ProcessMoles.
		GameDetails.LevelMoleCount = 0;

		Game_Data GameData = Game.m_pInstance.GameData;
		LevelLayoutPtr = GameData.LevelLayoutID(0);
		MoleListPtr = GameData.MoleList;
		
		// Every hole starts with the first mole type's graphics; CreateMole reloads hat, face and
		// base for each mole that appears.
		Game_Data.Mole Molenfo = MoleListPtr[0];
		Vector2 _offset = new Vector2();
		int _count = 0;
		
		m_pMolesDefender.Clear();
		m_pMolesAttacker.Clear();
		
		// The base position set here is replaced by the hole position when StandardAnim or
		// RotatedAnim runs at spawn.
		Vector2 StartMolePosition = new Vector2(-200.0f, -200.0f);
		foreach(Game_Data.LayoutItem TL in LevelLayoutPtr.Items)
		{
			MoleData Temp = new MoleData();
			Temp.ID = _count;
			_count++;
			
			// _swap is false for the base, so its position is not rotated. _defender is true for
			// every hole at load time, so in battle mode all bases start at 270 degrees until
			// ResetMoleRotation runs at spawn.
			ModifyStartGraphic(Molenfo.Resource.Pouch.Graphic, enums._ORIGIN.Center, Temp.BaseGraphic, StartMolePosition, (float)TL.Scale, false, true);
			
			// Only the y of the hat and face offsets is scaled by the hole's scale; x is used as
			// stored.
			_offset = Molenfo.Resource.Hat.Offset;
			_offset.y *= (float)TL.Scale;
			ModifyStartGraphic(Molenfo.Resource.Hat.Graphic, enums._ORIGIN.Center, Temp.HatGraphic, _offset, (float)TL.Scale, true, true);
			
			_offset = Molenfo.Resource.FaceNormal.Offset;
			_offset.y *= (float)TL.Scale;
			ModifyStartGraphic(Molenfo.Resource.FaceNormal.Graphic, enums._ORIGIN.Center, Temp.FaceGraphic, _offset, (float)TL.Scale, true, true);
			
			Temp.SplitLeft.Load("Textures/moles/bullybeef_left", new Vector2(0, 0), enums._ORIGIN.Center);
			Temp.SplitLeft.Scale = (float)TL.Scale;

			Temp.SplitRight.Load("Textures/moles/bullybeef_right", new Vector2(0, 0), enums._ORIGIN.Center);
			Temp.SplitRight.Scale = (float)TL.Scale;
			
			Temp.MuzzleFlash.Load("Textures/muzzleFlash", new Vector2(0.0f, -64.0f), enums._ORIGIN.Center);
			Temp.MuzzleFlash.Scale = (float)TL.Scale;
			
			Temp.HatGraphic.Visible = true;
			Temp.FaceGraphic.Visible = true;
			Temp.StarsOverlay.Visible = false;
			Temp.MolePtr = GameData.MoleList[0];
			
			Temp.BaseGraphic.DeleteAnims();
			Temp.HatGraphic.DeleteAnims();
			Temp.FaceGraphic.DeleteAnims();
			Temp.SplitLeft.DeleteAnims();
			Temp.SplitRight.DeleteAnims();
			Temp.MuzzleFlash.DeleteAnims();
			
			// BonusOverlay and MuzzleFlash are not parented to BaseGraphic. FireGun and
			// InitBonusOverlay give them their own positions.
			Temp.MiscOverlay.Parent = Temp.BaseGraphic;
			Temp.StarsOverlay.Parent = Temp.BaseGraphic;
			Temp.SplitLeft.Parent = Temp.BaseGraphic;
			Temp.SplitRight.Parent = Temp.BaseGraphic;
			Temp.HatGraphic.Parent = Temp.BaseGraphic;
			Temp.FaceGraphic.Parent = Temp.BaseGraphic;
			// The flash stays invisible until FireGun gives it a fade animation.
			Temp.MuzzleFlash.Alpha = 0.0f;
			
			Temp.HotSpotCollision = new HotSpot();

			// Tap area sits above the hole. Example with scale 0.5 at (300, 700): x = 300 - 50 =
			// 250, y = 700 - 340 + 10 = 370, width 100, height 190.
			if(GameType == _GAMETYPE.SinglePlayer || GameType == _GAMETYPE.MultiPlayerNetwork)
			{
				Temp.HotSpotCollision.AddArea (new Rect(TL.Position.x - (100.0f * (float)TL.Scale), TL.Position.y - (680.0f * (float)TL.Scale) + 10.0f, (200.0f * (float)TL.Scale), (380.0f * (float)TL.Scale)), false);
			}
			else
			{
				// In battle mode the box is 320 by 260 scaled. A resource containing "defender"
				// gets a box 720 scaled units to the left of the hole; any other gets one 420
				// scaled units to the right.
				if(TL.Resource.IndexOf("defender", System.StringComparison.OrdinalIgnoreCase) != -1)
				{
					Temp.HotSpotCollision.AddArea (new Rect(TL.Position.x - (720.0f * (float)TL.Scale), TL.Position.y - (110.0f * (float)TL.Scale), (320.0f * (float)TL.Scale), (260.0f * (float)TL.Scale)), false);
				}
				else
				{
					Temp.HotSpotCollision.AddArea (new Rect(TL.Position.x + (420.0f * (float)TL.Scale), TL.Position.y - (110.0f * (float)TL.Scale), (320.0f * (float)TL.Scale), (260.0f * (float)TL.Scale)), false);
				}
			}
			
			// Both tests use the same "attacker" search, so each hole lands in exactly one list; a
			// resource without "attacker" is a defender.
			if(TL.Resource.IndexOf("attacker", System.StringComparison.OrdinalIgnoreCase) == -1)
			{
				Temp.AreWeDefender = true;
				m_pMolesDefender.Add(Temp);
			}

			if(TL.Resource.IndexOf("attacker", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				Temp.AreWeDefender = false;
				m_pMolesAttacker.Add(Temp);
			}
			
			// Stage matching is a case-insensitive substring test. A Stage naming none of front,
			// mid or back is registered on no layer, and one naming several is registered on each.
			if(TL.Stage.IndexOf("front", System.StringComparison.OrdinalIgnoreCase) > -1)
			{
				m_GameScene.AddToFrontStage(Temp.SplitLeft);
				m_GameScene.AddToFrontStage(Temp.SplitRight);
				
				m_GameScene.AddToFrontStage(Temp.BaseGraphic);
				m_GameScene.AddToFrontStage(Temp.FaceGraphic);
				m_GameScene.AddToFrontStage(Temp.HatGraphic);
				m_GameScene.AddToFrontStage(Temp.MiscOverlay);
				m_GameScene.AddToFrontStage(Temp.BonusOverlay);
				m_GameScene.AddToFrontStage(Temp.StarsOverlay);
				m_GameScene.AddToFrontStage(Temp.MuzzleFlash);
			}

			if(TL.Stage.IndexOf("Mid", System.StringComparison.OrdinalIgnoreCase) > -1)
			{
				m_GameScene.AddToMidStage(Temp.SplitLeft);
				m_GameScene.AddToMidStage(Temp.SplitRight);
				
				m_GameScene.AddToMidStage(Temp.BaseGraphic);
				m_GameScene.AddToMidStage(Temp.FaceGraphic);
				m_GameScene.AddToMidStage(Temp.HatGraphic);
				m_GameScene.AddToMidStage(Temp.MiscOverlay);
				m_GameScene.AddToMidStage(Temp.BonusOverlay);
				m_GameScene.AddToMidStage(Temp.StarsOverlay);
				m_GameScene.AddToMidStage(Temp.MuzzleFlash);
			}

			if(TL.Stage.IndexOf("back", System.StringComparison.OrdinalIgnoreCase) > -1)
			{
				m_GameScene.AddToBackStage(Temp.SplitLeft);
				m_GameScene.AddToBackStage(Temp.SplitRight);
				
				m_GameScene.AddToBackStage(Temp.BaseGraphic);
				m_GameScene.AddToBackStage(Temp.FaceGraphic);
				m_GameScene.AddToBackStage(Temp.HatGraphic);
				m_GameScene.AddToBackStage(Temp.MiscOverlay);
				m_GameScene.AddToBackStage(Temp.BonusOverlay);
				m_GameScene.AddToBackStage(Temp.StarsOverlay);
				m_GameScene.AddToBackStage(Temp.MuzzleFlash);
			}
		}

		// The scene and details are initialised only after every mole sprite has been added to the
		// stages.
		m_GameScene.Initialise(GameData, GameType);
		m_pGameDetails.Initialise(GameData);
		
		m_CountDown.Initialise();
		m_pStyle.fontSize = 20;

		Game.m_pInstance.State = Game._STATE.MainGame;
		Summary.Start(false, false);
		State = _MAINGAME.SummaryScreen;
	}
	
	/// <summary>
	/// Loads a sprite and sets its scale and facing. Single-player and network sprites stay upright
	/// and use normal scaling. Battle sprites turn 270 degrees for defenders and 90 for attackers
	/// and do their own scaling; with _swap the offset is turned by a quarter and pushed 128 scaled
	/// units away from the hole. Example: offset (0, -200) at scale 0.5 becomes (-136, 0) for a
	/// defender and (136, 0) for an attacker.
	/// </summary>
	private void ModifyStartGraphic(string _filename, enums._ORIGIN _origin, Sprite _sprite, Vector2 _position, float _scale, bool _swap, bool _defender)
	{
		_sprite.Load(_filename, _position, _origin);
		_sprite.Scale = _scale;

		// The rotation offset is always rewritten here, because a hole's sprites are reused across
		// modes and moles.
		if(GameType == _GAMETYPE.SinglePlayer || GameType == _GAMETYPE.MultiPlayerNetwork)
		{
			_sprite.m_RotationOffset = 0;
			_sprite.IgnoreScalingCalc = false;
		}
		else
		{
			if(_defender == true)
			{
				_sprite.m_RotationOffset = 270;
				_sprite.IgnoreScalingCalc = true;
				
				if(_swap == true)
				{
					_sprite.Scale = _scale;
					
					Vector2 temp = new Vector2(0.0f,0.0f);
					temp.x = _position.y + (128.0f * _scale);
					temp.y = _position.x;
					
					_sprite.Position = temp;
				}		
			}
			else
			{
				_sprite.m_RotationOffset = 90;
				_sprite.IgnoreScalingCalc = true;
				
				if(_swap == true)
				{
					_sprite.Scale = _scale;
					
					Vector2 temp = new Vector2(0.0f,0.0f);
					temp.x = -_position.y - (128.0f * _scale);
					temp.y = _position.x;
					
					_sprite.Position = temp;
				}		
			}
		}
	}
	
	/// <summary>
	/// Steps the game state once per frame; Render(0) calls it. While the pause menu is open
	/// FrameTick is zeroed, so every timer that reads it this frame stands still.
	/// </summary>
	public void Process()
	{
		if(m_pGameDetails != null)
		{
			if(m_pGameDetails.PlayPauseMenu.IsPaused == true)
			{
				Game.m_pInstance.FrameTick = 0.0f;
			}
		}

		switch(m_State)
		{
			case _MAINGAME.Loading:
				Debug.Log("Adlooper loading stage");
				break;
			
			// A one-frame state: it starts the countdown, clears LevelStarted, and hands over to
			// CountDownTimer.
			case _MAINGAME.PreCountDown:
			Debug.Log("Adlooper precountdown stage");
				m_CountDown.Start();
				m_pGameDetails.PreStart();
				m_State = _MAINGAME.CountDownTimer;
				m_pGameDetails.LevelStarted = false;
				break;

			case _MAINGAME.CountDownTimer:
			// After the countdown finishes the details are started and play begins; spawning
			// inside Playing still waits until LevelStarted is true.
			if(m_CountDown.HaveWeFinished == true && m_pGameDetails.LevelStarted == false)
				{
					m_pGameDetails.Start();
					m_State = _MAINGAME.Playing;
				}
				break;
				
			case _MAINGAME.Playing:
				if(m_pGameDetails.LevelStarted == true)
				{
					// When the timer runs out a mole group spawns and the timer reloads from the
					// level's StartTimeBetweenMoles. A finished hit sets it to zero, so the next
					// group comes on the following frame.
					m_pGameDetails.TimerTillNextMole -= Game.m_pInstance.FrameTick;
					if(m_pGameDetails.TimerTillNextMole <= 0.0f && RunningWaveBonus == false)
					{
						CreateNewMoleAnimation(0);
						m_pGameDetails.TimerTillNextMole = m_pGameDetails.GameData.LevelDataID(m_pGameDetails.Level).Timings.StartTimeBetweenMoles.Value;
					}

					// The attacker side uses its own timer with the same interval, so both sides
					// spawn independently.
					if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.BattleMode)
					{
						m_pGameDetails.TimerTillNextMoleAttacker -= Game.m_pInstance.FrameTick;
						if(m_pGameDetails.TimerTillNextMoleAttacker <= 0.0f && RunningWaveBonus == false)
						{
							CreateNewMoleAnimation(1);
							m_pGameDetails.TimerTillNextMoleAttacker = m_pGameDetails.GameData.LevelDataID(m_pGameDetails.Level).Timings.StartTimeBetweenMoles.Value;
						}
					}

					// Wave processing runs before ProcessMoles, so wave moles created this frame
					// are updated in the same frame.
					if(RunningWaveBonus == true)
					{
						ProcessWave();
					}
						
						ProcessMoles();
						
						if(m_pGameDetails != null)
						{
							m_pGameDetails.ProcessClassInputs();
						}

						if(m_MoleScores != null)
						{
							m_MoleScores.Render();	
						}
					}
				
				// The level-over check runs even before LevelStarted becomes true.
				if(m_pGameDetails.IsLevelOver == true)
				{
					if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.BattleMode)
					{
						Game.m_pInstance.MainGame.GameDetails.BattleMode.UpdateRoundMarkers(true);
					}

					State = _MAINGAME.Completed;
				}
				break;
			
			// A one-frame state: it pulls every mole down, then branches to the pass or fail path.
			case _MAINGAME.Completed:
				ForceMolesOff(true);

				// Show an ad after every second level
				int tempCurrentLevel = m_pGameDetails.Level + 1;
				Debug.Log("Adlooper level before update is " + m_pGameDetails.Level);
				// Level is counted from zero, so tempCurrentLevel counts from one. Level 1 gives 2
				// and shows an ad; level 2 gives 3 and does not.
				if (tempCurrentLevel % 2 == 0) {
						Debug.Log("Adlooper show ad after game completion of every 2nd level");
						AdLooperAndroid.showAd("level_up", tempCurrentLevel);
				}

				if(m_pGameDetails.LevelCompleted == true)
				{
					m_pGameDetails.StartCompletedAnim();
					State = _MAINGAME.CompletedPassed;
				}
				else
				{
					ForceMolesOff(true);
					// In single player a failed level costs a defender life; the other modes
					// settle lives through UpdateLivesBattleMode instead.
					if((int)GameType == (int)_GAMETYPE.SinglePlayer)
					{
						GameDetails.LivesDefender--;
						m_pGameDetails.UpdateLives();
					}
					else
					{	// MultiPlayerNetwork too
						m_pGameDetails.UpdateLivesBattleMode();
					}
						
					

					Summary.Start(true, true);
					// With lives left the failed message plays and then the summary; with none the
					// game-over animation plays first. Both animations run only in single player.
					if(GameDetails.LivesDefender > 0)
					{
						if((int)GameType == (int)_GAMETYPE.SinglePlayer)
						{
							m_pGameDetails.StartFailedAnim();
						}
						State = _MAINGAME.CompletedFailedMessage;
					}
					else
					{
						if((int)GameType == (int)_GAMETYPE.SinglePlayer)
						{
							m_pGameDetails.StartGameOverAnim();
						}
						State = _MAINGAME.CompletedFailed;
					}
				}
				break;

			// Waits for the failed-level animation before showing the summary.
			case _MAINGAME.CompletedFailedMessage:
				if(m_pGameDetails.LevelFailedCompleted == true)
				{
					State = _MAINGAME.SummaryScreen;
				}
				break;

			// Waits for the completed animation, then opens the summary in its passed form.
			case _MAINGAME.CompletedPassed:
				if(m_pGameDetails.LevelAnimCompleted == true)
				{
					Summary.Start(false, true);
					State = _MAINGAME.SummaryScreen;
				}
				break;
			
			case _MAINGAME.ExitSummaryScreen:

				// Increase level only when something was scored and the first level hasn't been flagged as played
				if(Game.m_pInstance.MainGame.GameDetails.Score != 0 && Game.m_pInstance.MainGame.FirstLevelPlayed == false)
				{
					m_pGameDetails.Level++;
					m_pGameDetails.UpdateLevel();
				}
				
				// Restart moves to PreCountDown, and ResetMoleUV leaves every mole Static with no
				// animations, so the next round starts from empty holes.
				Restart();
				ResetMoleUV();
				break;

			// Replays the current level: UpdateLevel runs without changing Level.
			case _MAINGAME.ExitSummaryScreenSameLevel:
				m_pGameDetails.UpdateLevel();
				Restart();
				ResetMoleUV();
				break;
			
			// Waits for the game-over animation, clears the moles, and opens the summary.
			case _MAINGAME.CompletedFailed:
				if(m_pGameDetails.GameOverAnimCompleted == true)
				{
					ResetMoleUV();
					Summary.Start(true, true);
					State = _MAINGAME.SummaryScreen;
				}
				break;
			
			case _MAINGAME.GameOver:
				break;

			// The state is not changed here, so this call repeats on every Process until State is
			// assigned through the property.
			case _MAINGAME.QuitGame:
				Debug.Log("Adlooper show interstial ad after game quit");
				AdLooperAndroid.showAd("quit_game_play", 10);
				break;
		}
	}
	
	public void RemoveMolesFromLevel()
	{
		m_GameScene.RemoveFromStage();
	}
	
	public void Restart ()
	{
		State = _MAINGAME.PreCountDown;
	}
	
	/// <summary>
	/// _id is a layout item index, the same number as MoleData.ID, not an index into the defender
	/// or attacker list.
	/// </summary>
	public Vector2 GetActualHolePosition(int _id)
	{
		return LevelLayoutPtr.Items[_id].Position;
	}
	
	/// <summary>
	/// Draws one side of the board. Only _id 0 runs Process and draws the scene and details, so
	/// Render(0) must be called every frame; attacker gunners fire and show their bars only when
	/// Render is also called with a non-zero id.
	/// </summary>
	public void Render(int _id)
	{
		if(_id == 0)
		{
			Process();
			m_GameScene.Render();
			m_pGameDetails.Render();

			m_pMoles = m_pMolesDefender;
		}
		else
		{
			m_pMoles = m_pMolesAttacker;
		}
		
		if(m_pMoles != null)
		{
			foreach(MoleData TempMole in m_pMoles)
			{
				// A gunner fires once per appearance: FireGun sets FiredGun, and CreateMole clears
				// it at the next spawn. The "gunner" substring already matches "gunnerheavy".
				if(TempMole.State == MoleState.Upright && TempMole.FiredGun == false)
				{
					if(TempMole.MolePtr.Name.IndexOf("gunner", System.StringComparison.OrdinalIgnoreCase) != -1 || TempMole.MolePtr.Name.IndexOf("gunnerheavy", System.StringComparison.OrdinalIgnoreCase) != -1)
					{
						Baseitem.TransformItem _item = TempMole.BaseGraphic.GetAnimType(enums._TRANSFORM.Position);
						Graph.CLinear _tempdata = _item.m_Transform;

						// The bar takes its x from the hole and its y from the base's current
						// animated position; outside battle mode it is raised 650 scaled units
						// above that point.
						Vector2 _pos = GetActualHolePosition(TempMole.ID);
						_pos.y = TempMole.BaseGraphic.Position.y;

						if(m_GameType != _GAMETYPE.BattleMode)
						{
							m_GunnerBar.Bar.IgnoreScalingCalc = false;
							m_GunnerBar.Underlay.IgnoreScalingCalc = false;
							_pos.y -= (650.0f * TempMole.BaseGraphic.Scale);
						}
						else
						{
							m_GunnerBar.Bar.IgnoreScalingCalc = true;
							m_GunnerBar.Underlay.IgnoreScalingCalc = true;
							m_GunnerBar.Bar.Scale = 0.75f;
							m_GunnerBar.Underlay.Scale = 0.75f;

							// IDs below 8 face the same way as defenders, 270 degrees; the rest
							// face 90 degrees.
							if(TempMole.ID < 8)
							{
								m_GunnerBar.Bar.m_RotationOffset = 270.0f;
								m_GunnerBar.Underlay.m_RotationOffset = 270.0f;
							}
							else
							{
								m_GunnerBar.Bar.m_RotationOffset = 90.0f;
								m_GunnerBar.Underlay.m_RotationOffset = 90.0f;
							}
						}

						// The gunner rise ends at MaxTime, which is display time times multiplier
						// plus 600, so it fires exactly at display time times multiplier. Example:
						// 2000 gives MaxTime 2600 and a shot at 2000. A flagged gunner never
						// fires.
						if(_tempdata.TimeThroughAnim >= _tempdata.MaxTime - 600.0f && TempMole.DoWehaveWhiteFlag == false)
						{

							Game.m_pInstance.MainGame.FireGun(TempMole);

							m_pGameDetails.RedHitGraphic.DeleteAnims();

							// Red hit flash: fades to 0.5 by 100 ms, holds until 600 ms, fades out
							// by 1000 ms, then deletes itself.
							Graph.CLinear _temp = new Graph.CLinear();
							_temp.Add(new Vector4(0.0f, 0.0f,0.0f,0.0f), 0.0f);
							_temp.Add(new Vector4(0.5f, 0.0f,0.0f,0.0f), 100.0f);
							_temp.Add(new Vector4(0.5f, 0.0f,0.0f,0.0f), 600.0f);
							_temp.Add(new Vector4(0.0f, 0.0f,0.0f,0.0f), 1000.0f);
							_temp.Loopable = false;
							_temp.DeleteWhenFinished = true;

							// Single player costs a defender life. In battle mode the gunner's own
							// side loses the life, so a defender gunner costs the defender.
							if((int)Game.m_pInstance.MainGame.GameType == (int)_GAMETYPE.SinglePlayer)
							{
								m_pGameDetails.RedHitGraphic.Add(enums._TRANSFORM.Fade, _temp);
								Game.m_pInstance.MainGame.GameDetails.LivesDefender--;
								Game.m_pInstance.MainGame.GameDetails.UpdateLives();
							}
							else
							{
								if(TempMole.AreWeDefender == true)
								{
									m_pGameDetails.RedHitGraphicDefender.Add(enums._TRANSFORM.Fade, _temp);
									Game.m_pInstance.MainGame.GameDetails.LivesDefender--;
									Game.m_pInstance.MainGame.GameDetails.UpdateLivesBattleMode();
								}
								else
								{
									m_pGameDetails.RedHitGraphicAttacker.Add(enums._TRANSFORM.Fade, _temp);
									Game.m_pInstance.MainGame.GameDetails.LivesAttacker--;
									Game.m_pInstance.MainGame.GameDetails.UpdateLivesBattleMode();
								}
							}
							
							Game.m_pInstance.MainGame.GameSceneRendering.InitFingerParticleSystem(TempMole.ID, 0);
							
							// GoingDown with the rise still playing; ProcessMoles ends it and
							// charges a miss through DeductTime when the animation completes.
							TempMole.State = MoleState.GoingDown;
						}

						// The bar shows progress toward the shot: the current time against MaxTime
						// minus 600.
						if(TempMole.DoWehaveWhiteFlag == false)
						{
							m_GunnerBar.Render((float)_tempdata.TimeThroughAnim, (float)_tempdata.MaxTime - 600.0f, TempMole.HatGraphic.CompletePosition(), TempMole);
						}
					}
				}
			}
		}

		if(_id == 0)
		{
			if(m_CountDown.HaveWeFinished == false)
			{
				m_CountDown.Render();
			}

			if(RunningWaveBonus == true)
			{
				RenderWave();
			}

			if(m_State == _MAINGAME.SummaryScreen)
			{
				Summary.Render();
			}
		}
	}

	/// <summary>
	/// Shows a bonus graphic 30 units above _position at the mole's scale. It fades to 0.5 by 100
	/// ms, holds to 600 ms and fades out by 800 ms, while growing from 1.15 to 1.25 times the base
	/// scale; both animations delete themselves.
	/// </summary>
	public void InitBonusOverlay(MoleData _mole, Vector2 _position, string _resource, int _type)
	{
		_position.y -= 30.0f;
		_mole.BonusOverlay.Load(_resource, _position, enums._ORIGIN.Center);
		_mole.BonusOverlay.Visible = true;
		_mole.BonusOverlay.Scale = _mole.BaseGraphic.Scale;
		_mole.BonusOverlay.DeleteAnims();
		
		Graph.CLinear _temp = new Graph.CLinear();
		_temp.Add(new Vector4(0.0f, 0.0f,0.0f,0.0f), 0.0f);
		_temp.Add(new Vector4(0.5f, 0.0f,0.0f,0.0f), 100.0f);
		_temp.Add(new Vector4(0.5f, 0.0f,0.0f,0.0f), 600.0f);
		_temp.Add(new Vector4(0.0f, 0.0f,0.0f,0.0f), 800.0f);
		_temp.DeleteWhenFinished = true;
		_temp.Loopable = false;
		
		_mole.BonusOverlay.Add(enums._TRANSFORM.Fade, _temp);
		
		Graph.CLinear _temp2= new Graph.CLinear();
		_temp2.Add(new Vector4((1.15f * _mole.BaseGraphic.Scale), 0.0f,0.0f,0.0f), 0.0f);
		_temp2.Add(new Vector4((1.25f * _mole.BaseGraphic.Scale), 0.0f,0.0f,0.0f), 800.0f);
		_temp2.DeleteWhenFinished = true;
		_temp2.Loopable = false;
		_mole.BonusOverlay.Add(enums._TRANSFORM.Scale, _temp2);
	}

	/// <summary>
	/// Picks the animation builder for the mode: upright for single player and network, sideways
	/// for battle.
	/// </summary>
	public void AddMoleAnimation(MoleData _mole, int _rndmole, float _displayvalue, float _multiplier)
	{
		switch(GameType)
		{
			case _GAMETYPE.SinglePlayer:
			case _GAMETYPE.MultiPlayerNetwork:
			{
				StandardAnim(_mole, _rndmole, _displayvalue, _multiplier);
				break;
			}
			
			case _GAMETYPE.BattleMode:
			{
				RotatedAnim(_mole, _rndmole, _displayvalue, _multiplier);
				break;
			}
		}
	}

	/// <summary>
	/// Rebuilds a hole's base for mole type _rndmole and gives it a position animation, in
	/// milliseconds, whose shape depends on the type. _displayvalue is the type's DisplayTime times
	/// 1000, and _multiplier is the level's StartTimeMoleStaysFor; most shapes scale their hold by
	/// the product.
	/// </summary>
	public void StandardAnim(MoleData _mole, int _rndmole, float _displayvalue, float _multiplier)
	{
		Game_Data GameData = Game.m_pInstance.GameData;
		
		// CreateMole zeroes m_TransformOffset just before this call, so for a spawned mole these
		// keyframes are offsets from the hole position set below.
		Vector3 _moleoffset = (Vector3)_mole.BaseGraphic.m_TransformOffset;
		
		_mole.BaseGraphic.DeleteAnims();
		
		_mole.BaseGraphic.Load(GameData.MoleList[_rndmole].Resource.Pouch.Graphic);
		
		_mole.BaseGraphic.IgnoreScalingCalc = false;
		_mole.BaseGraphic.Origin = enums._ORIGIN.BottomCenter;
		
		// The base sits on its hole, and the animations below move it relative to that point.
		Vector2 moleobjectpos = GameData.LevelLayoutID(0).Items[_mole.ID].Position;
		_mole.BaseGraphic.Position = moleobjectpos;
		
		_mole.MiscOverlay.Visible = false;
		_mole.DoWehaveWhiteFlag = false;
		
		_mole.SplitLeft.Visible = false;
		_mole.SplitRight.Visible = false;
		_mole.BaseGraphic.Visible = true;
		
		_mole.MiscOverlay.DeleteAnims();
		
		
		// A parachute drifts down from 1000 scaled units above the hole to rest over
		// _displayvalue, without the multiplier, while it sways between plus and minus 8 to 10
		// degrees every 250 ms for 5.5 seconds.
		if(GameData.MoleList[_rndmole].Name.IndexOf("parachute", System.StringComparison.OrdinalIgnoreCase) != -1)
		{
			Game.m_pInstance.MainGame.PlaySound("Audio/propPlane_parachute", 1.0f);
			
			Graph.CLinear _temp = new Graph.CLinear();
			_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y - (1000.0f * _mole.BaseGraphic.Scale), 0.0f, 0.0f),0.0f);
			_temp.Add(new Vector4(_moleoffset.x, 0.0f, 0.0f, 0.0f), _displayvalue);
			_temp.DeleteWhenFinished = false;
			_temp.Loopable = false;
			
			Graph.CLinear _temp2 = new Graph.CLinear();
			_temp2.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f),0.0f);
			_temp2.Add(new Vector4(8.0f, 0.0f, 0.0f, 0.0f),250.0f);
			_temp2.Add(new Vector4(10.0f, 0.0f, 0.0f, 0.0f),500.0f);
			_temp2.Add(new Vector4(8.0f, 0.0f, 0.0f, 0.0f),750.0f);
			
			_temp2.Add(new Vector4(-8.0f, 0.0f, 0.0f, 0.0f),1250.0f);
			_temp2.Add(new Vector4(-10.0f, 0.0f, 0.0f, 0.0f),1500.0f);
			_temp2.Add(new Vector4(-8.0f, 0.0f, 0.0f, 0.0f),1750.0f);
			
			_temp2.Add(new Vector4(8.0f, 0.0f, 0.0f, 0.0f),2250.0f);
			_temp2.Add(new Vector4(10.0f, 0.0f, 0.0f, 0.0f),2500.0f);
			_temp2.Add(new Vector4(8.0f, 0.0f, 0.0f, 0.0f),2750.0f);
			
			_temp2.Add(new Vector4(-8.0f, 0.0f, 0.0f, 0.0f),3250.0f);
			_temp2.Add(new Vector4(-10.0f, 0.0f, 0.0f, 0.0f),3500.0f);
			_temp2.Add(new Vector4(-8.0f, 0.0f, 0.0f, 0.0f),3750.0f);
			
			_temp2.Add(new Vector4(8.0f, 0.0f, 0.0f, 0.0f),4250.0f);
			_temp2.Add(new Vector4(10.0f, 0.0f, 0.0f, 0.0f),4500.0f);
			_temp2.Add(new Vector4(8.0f, 0.0f, 0.0f, 0.0f),4750.0f);
			
			_temp2.Add(new Vector4(-8.0f, 0.0f, 0.0f, 0.0f),5250.0f);
			_temp2.Add(new Vector4(-10.0f, 0.0f, 0.0f, 0.0f),5500.0f);
			
			_temp2.DeleteWhenFinished = false;
			_temp2.Loopable = false;
			
			_mole.BaseGraphic.Add(enums._TRANSFORM.Position, _temp);
			_mole.BaseGraphic.Add (enums._TRANSFORM.Rotation, _temp2);
		}
		else if(GameData.MoleList[_rndmole].Name.IndexOf("bullybeef", System.StringComparison.OrdinalIgnoreCase) != -1)
		{
			// Bullybeef uses three quarters of the display time. Example: DisplayTime 2 s and
			// multiplier 1 give 1500, with keys at 0, 645, 750, 855 and 1500; it rises to 600
			// scaled, peaks at 630 in the middle, and returns, while the base and both halves turn
			// to -180 degrees over the same span.
			_displayvalue *= 0.75f;
			
			Graph.CLinear _temp = new Graph.CLinear();
			_temp.Add(new Vector4(_moleoffset.x, -100.0f, 0.0f, 0.0f),0.0f);
			_temp.Add(new Vector4(_moleoffset.x, -600.0f * _mole.BaseGraphic.Scale, 0.0f, 0.0f), (_displayvalue * 0.43f) * _multiplier);
			_temp.Add(new Vector4(_moleoffset.x, -630.0f * _mole.BaseGraphic.Scale, 0.0f, 0.0f), (_displayvalue * 0.5f) * _multiplier);
			_temp.Add(new Vector4(_moleoffset.x, -600.0f * _mole.BaseGraphic.Scale, 0.0f, 0.0f), (_displayvalue * 0.57f) * _multiplier);
			_temp.Add(new Vector4(_moleoffset.x, -100.0f, 0.0f, 0.0f), _displayvalue * _multiplier);
			_temp.DeleteWhenFinished = false;
			_temp.Loopable = false;
			
			_mole.BaseGraphic.Add(enums._TRANSFORM.Position, _temp);
			
			Graph.CLinear _temp2 = new Graph.CLinear();
			_temp2.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f),0.0f);
			_temp2.Add(new Vector4(-180.0f, 0.0f, 0.0f, 0.0f), _displayvalue * _multiplier);
			_temp2.DeleteWhenFinished = false;
			_temp2.Loopable = false;
			
			_mole.BaseGraphic.Add (enums._TRANSFORM.Rotation, _temp2);

			Graph.CLinear _temp3 = new Graph.CLinear();
			_temp3.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f),0.0f);
			_temp3.Add(new Vector4(-180.0f, 0.0f, 0.0f, 0.0f), _displayvalue * _multiplier);
			_temp3.DeleteWhenFinished = false;
			_temp3.Loopable = false;
			
			_mole.SplitLeft.Add (enums._TRANSFORM.Rotation, _temp3);

			Graph.CLinear _temp4 = new Graph.CLinear();
			_temp4.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f),0.0f);
			_temp4.Add(new Vector4(-180.0f, 0.0f, 0.0f, 0.0f), _displayvalue * _multiplier);
			_temp4.DeleteWhenFinished = false;
			_temp4.Loopable = false;
			
			_mole.SplitRight.Add (enums._TRANSFORM.Rotation, _temp4);

			_mole.BaseGraphic.Origin = enums._ORIGIN.Center;
			_mole.SplitLeft.Origin = enums._ORIGIN.Center;
			_mole.SplitRight.Origin = enums._ORIGIN.Center;
		}
		else if(GameData.MoleList[_rndmole].Name.IndexOf("gunner", System.StringComparison.OrdinalIgnoreCase) != -1)
		{
			// Gunner rise: up 350 scaled units in 400 ms, held until display time times multiplier
			// plus 200, back by plus 600. That is 600 ms longer than the generic shape, which the
			// gunner fire time in Render depends on.
			Graph.CLinear _temp = new Graph.CLinear();
			_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f),0.0f);
			_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y-(350.0f * _mole.BaseGraphic.Scale), 0.0f, 0.0f), 400.0f);
			_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y-(350.0f * _mole.BaseGraphic.Scale), 0.0f, 0.0f), _displayvalue*_multiplier + 200.0f);
			_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f), _displayvalue*_multiplier + 600.0f);
			_temp.DeleteWhenFinished = false;
			_temp.Loopable = false;
			
			_mole.BaseGraphic.Add(enums._TRANSFORM.Position, _temp);
		}
		else
		{
			// Generic rise with keys 0, 400, D - 400 and D, where D is display time times
			// multiplier. Example: D = 1500 gives up by 400, held until 1100, down by 1500.
			// ProcessMoles reads key ids 0, 1 and 2 as rising, upright and returning.
			Graph.CLinear _temp = new Graph.CLinear();
			_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f),0.0f);
			_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y-(350.0f * _mole.BaseGraphic.Scale), 0.0f, 0.0f), 400.0f);
			_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y-(350.0f * _mole.BaseGraphic.Scale), 0.0f, 0.0f), _displayvalue*_multiplier - 400.0f);
			_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f), _displayvalue*_multiplier);
			_temp.DeleteWhenFinished = false;
			_temp.Loopable = false;
			
			_mole.BaseGraphic.Add (enums._TRANSFORM.Position, _temp);	
			
			
			int _id = Game.m_pInstance.MainGame.GameDetails.Level;
			Game_Data.LevelData _leveldata = Game.m_pInstance.MainGame.GameDetails.GameData.LevelDataID(_id);
			
			// White flags and medic props are added only outside a frenzy.
			if(RunningWaveBonus == false)
			{
				if(GameData.MoleList[_rndmole].Name.IndexOf("medic", System.StringComparison.OrdinalIgnoreCase) == -1)
				{
					// Random.Range with ints returns 0 to 99. A flag is added when the roll is at
					// least 100 minus the level's percentage: with 15 percent, rolls 85 to 99
					// pass, which is 15 of 100.
					int _range = Random.Range(0, 100);
					
					if(_range >= 100.0f - _leveldata.Timings.WhiteFlagPercentage)
					{
						_moleoffset.y -= (20.0f * _mole.BaseGraphic.Scale);
						
						if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.BattleMode && _mole.AreWeDefender == true)
						{
							_moleoffset.x += (70.0f * _mole.BaseGraphic.Scale);
						}

						_mole.DoWehaveWhiteFlag = true;
						_mole.MiscOverlay.Visible = true;
						_mole.MiscOverlay.Load("Textures/moles/base_whiteflag", _moleoffset, enums._ORIGIN.BottomCenter);
						_mole.MiscOverlay.Scale = _mole.BaseGraphic.Scale * 0.75f;
						
						// The flag swings between 10 and -45 degrees every 500 ms for 4.75
						// seconds.
						Graph.CLinear _temp2 = new Graph.CLinear();
						_temp2.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f),0.0f);
						_temp2.Add(new Vector4(10.0f, 0.0f, 0.0f, 0.0f),250.0f);
						_temp2.Add(new Vector4(-45.0f, 0.0f, 0.0f, 0.0f),750.0f);
						_temp2.Add(new Vector4(10.0f, 0.0f, 0.0f, 0.0f),1250.0f);
						
						_temp2.Add(new Vector4(-45.0f, 0.0f, 0.0f, 0.0f),1750.0f);
						_temp2.Add(new Vector4(10.0f, 0.0f, 0.0f, 0.0f),2250.0f);
						_temp2.Add(new Vector4(-45.0f, 0.0f, 0.0f, 0.0f),2750.0f);
						
						_temp2.Add(new Vector4(10.0f, 0.0f, 0.0f, 0.0f),3250.0f);
						_temp2.Add(new Vector4(-45.0f, 0.0f, 0.0f, 0.0f),3750.0f);
						_temp2.Add(new Vector4(10.0f, 0.0f, 0.0f, 0.0f),4250.0f);
						_temp2.Add(new Vector4(-45.0f, 0.0f, 0.0f, 0.0f),4750.0f);
						
						_mole.MiscOverlay.Add (enums._TRANSFORM.Rotation, _temp2);
					}
				}
				else
				{
					// Medics get the stethoscope overlay at the mole's scale, and never a white
					// flag.
					if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.BattleMode)
					{
						Vector2 _tempposition = new Vector2(0.0f, 0.0f);	
						_mole.MiscOverlay.Load("Textures/moles/medic_stethoscope", _tempposition, enums._ORIGIN.Center);
					}
					else
					{
						_moleoffset.y += 10.0f;
						_mole.MiscOverlay.Load("Textures/moles/medic_stethoscope", _moleoffset, enums._ORIGIN.Center);
					}
					_mole.MiscOverlay.Visible = true;
					_mole.MiscOverlay.Scale = _mole.BaseGraphic.Scale;
					_mole.MiscOverlay.m_RotationOffset = 0.0f;
				}
			}
		}
	}

	/// <summary>
	/// Battle-mode counterpart of StandardAnim. Defenders take a sailor base texture from the first
	/// matching name test, in the order listed; attackers use the mole's own pouch graphic. The
	/// base is placed at the layout position multiplied by Util.WidthDiv and HeightDiv with
	/// IgnoreScalingCalc set, then slides sideways instead of up: left for defenders, right for
	/// attackers.
	/// </summary>
	public void RotatedAnim(MoleData _mole, int _rndmole, float _displayvalue, float _multiplier)
	{
		Game_Data GameData = Game.m_pInstance.GameData;
		
		Vector3 _moleoffset = (Vector3)_mole.BaseGraphic.m_TransformOffset;
		
		_mole.BaseGraphic.DeleteAnims();

		if(_mole.AreWeDefender == true)
		{
			string _temp = GameData.MoleList[_rndmole].Name;
			
			if(_temp.IndexOf("softhat", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_mole.BaseGraphic.Load("Textures/moles/base_sailor_soft");
			}
			else if(_temp.IndexOf("doublehit", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_mole.BaseGraphic.Load("Textures/moles/base_sailor_doublerhit");
			}
			else if(_temp.IndexOf("general", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_mole.BaseGraphic.Load("Textures/moles/base_general_sailor");
			}
			else if(_temp.IndexOf("gunner", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_mole.BaseGraphic.Load("Textures/moles/base_gunner_sailor");
			}
			else if(_temp.IndexOf("flyboy", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_mole.BaseGraphic.Load("Textures/moles/base_flyboy_sailor");
			}
			else if(_temp.IndexOf("radio", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_mole.BaseGraphic.Load("Textures/moles/base_radio_sailor");
			}
			else if(_temp.IndexOf("sniper", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_mole.BaseGraphic.Load("Textures/moles/base_wetsuit");
			}
			else
			{
				_mole.BaseGraphic.Load(GameData.MoleList[_rndmole].Resource.Pouch.Graphic);
			}
		}
		else
		{
			_mole.BaseGraphic.Load(GameData.MoleList[_rndmole].Resource.Pouch.Graphic);
		}
	
		if(_mole.ID < 8)
		{
			_mole.BaseGraphic.Origin = enums._ORIGIN.Center;
		}
		else
		{
			_mole.BaseGraphic.Origin = enums._ORIGIN.Center;
		}

		// The position below is already multiplied into screen space, so the sprite's own scaling
		// is turned off to avoid applying it twice.
		_mole.BaseGraphic.IgnoreScalingCalc = true;

		Vector2 moleobjectpos = GameData.LevelLayoutID(0).Items[_mole.ID].Position;
		moleobjectpos.x *= Util.WidthDiv();
		moleobjectpos.y *= Util.HeightDiv();
		_mole.BaseGraphic.Position = moleobjectpos;

		float _basescale = (float)GameData.LevelLayoutID(0).Items[_mole.ID].Scale;
		_mole.BaseGraphic.Scale = _basescale;

		_mole.MiscOverlay.Visible = false;
		_mole.DoWehaveWhiteFlag = false;
		
		_mole.SplitLeft.Visible = false;
		_mole.SplitRight.Visible = false;
		_mole.BaseGraphic.Visible = true;
		
		_mole.MiscOverlay.DeleteAnims();

		if(GameData.MoleList[_rndmole].Name.IndexOf("gunner", System.StringComparison.OrdinalIgnoreCase) != -1)
		{
			// Same timing as the upright gunner, 400 ms out and back by D + 600, sliding 540 times
			// WidthDiv times the hole's scale. ResetMoleRotation, which CreateMole calls right
			// after this, sets the facing for gunners too.
			float _offsetpos = 540.0f * Util.WidthDiv() * _basescale;
			
			Graph.CLinear _temp = new Graph.CLinear();

			if(_mole.AreWeDefender == true)
			{
				_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f),0.0f);
				_temp.Add(new Vector4(_moleoffset.x - _offsetpos, _moleoffset.y, 0.0f, 0.0f), 400.0f);
				_temp.Add(new Vector4(_moleoffset.x - _offsetpos, _moleoffset.y, 0.0f, 0.0f), _displayvalue*_multiplier + 200.0f);
				_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f), _displayvalue*_multiplier + 600.0f);
			}
			else
			{
				_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f),0.0f);
				_temp.Add(new Vector4(_moleoffset.x + _offsetpos, _moleoffset.y, 0.0f, 0.0f), 400.0f);
				_temp.Add(new Vector4(_moleoffset.x + _offsetpos, _moleoffset.y, 0.0f, 0.0f), _displayvalue*_multiplier + 200.0f);
				_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f), _displayvalue*_multiplier + 600.0f);
			}

			_temp.DeleteWhenFinished = false;
			_temp.Loopable = false;
			
			_mole.BaseGraphic.Add(enums._TRANSFORM.Position, _temp);
		}
		else
		{
			// Generic sideways slide with the same keys as StandardAnim's generic rise: 0, 400, D
			// - 400 and D.
			if(_mole.AreWeDefender == true)
			{
				Graph.CLinear _temp = new Graph.CLinear();
				_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f),0.0f);
				_temp.Add(new Vector4(_moleoffset.x - (540.0f * Util.WidthDiv() * _basescale), _moleoffset.y, 0.0f, 0.0f), 400.0f);
				_temp.Add(new Vector4(_moleoffset.x - (540.0f * Util.WidthDiv() * _basescale), _moleoffset.y, 0.0f, 0.0f), _displayvalue*_multiplier - 400.0f);
				_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f), _displayvalue*_multiplier);
				_temp.DeleteWhenFinished = false;
				_temp.Loopable = false;
				
				_mole.BaseGraphic.Add (enums._TRANSFORM.Position, _temp);	

				// These facings match what ResetMoleRotation sets straight afterwards.
				_mole.BaseGraphic.m_RotationOffset = 270.0f;
				_mole.FaceGraphic.m_RotationOffset = 270.0f;
				_mole.HatGraphic.m_RotationOffset = 270.0f;
				_mole.MiscOverlay.m_RotationOffset = 270.0f;
				_mole.BonusOverlay.m_RotationOffset = 270.0f;
			}
			else
			{
				Graph.CLinear _temp = new Graph.CLinear();
				_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f),0.0f);
				_temp.Add(new Vector4(_moleoffset.x + (540.0f * Util.WidthDiv() * _basescale), _moleoffset.y, 0.0f, 0.0f), 400.0f);
				_temp.Add(new Vector4(_moleoffset.x + (540.0f * Util.WidthDiv() * _basescale), _moleoffset.y, 0.0f, 0.0f), _displayvalue*_multiplier - 400.0f);
				_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f), _displayvalue*_multiplier);
				_temp.DeleteWhenFinished = false;
				_temp.Loopable = false;
				
				_mole.BaseGraphic.Add (enums._TRANSFORM.Position, _temp);	

				_mole.BaseGraphic.m_RotationOffset = 90.0f;
				_mole.FaceGraphic.m_RotationOffset = 90.0f;
				_mole.HatGraphic.m_RotationOffset = 90.0f;
				_mole.MiscOverlay.m_RotationOffset = 90.0f;
				_mole.BonusOverlay.m_RotationOffset = 90.0f;
			}
			
			int _id = Game.m_pInstance.MainGame.GameDetails.Level;
			Game_Data.LevelData _leveldata = Game.m_pInstance.MainGame.GameDetails.GameData.LevelDataID(_id);
			
			if(RunningWaveBonus == false)
			{
				if(GameData.MoleList[_rndmole].Name.IndexOf("medic", System.StringComparison.OrdinalIgnoreCase) == -1)
				{
					int _range = Random.Range(0, 100);
					
					// Same roll as StandardAnim: with 20 percent, rolls 80 to 99 add a flag.
					if(_range >= 100.0f - _leveldata.Timings.WhiteFlagPercentage)
					{
						float _valid = 0.0f;

						if(GameType == _GAMETYPE.BattleMode)
						{
							// Holes below 8 face 270 degrees and place the flag at (175, -128)
							// scaled; the others face 90 degrees at (-175, -90) scaled.
							if(_mole.ID < 8)
							{
								_valid = 270.0f;
								_moleoffset.x = (175.0f * _mole.BaseGraphic.Scale);
								_moleoffset.y = -(128.0f * _mole.BaseGraphic.Scale);
							}
							else
							{
								_valid = 90.0f;
								_moleoffset.x = -(175.0f * _mole.BaseGraphic.Scale);
								_moleoffset.y = -(90.0f * _mole.BaseGraphic.Scale);
							}
						}
						
						_mole.DoWehaveWhiteFlag = true;
						_mole.MiscOverlay.Visible = true;
						_mole.MiscOverlay.Load("Textures/moles/base_whiteflag", _moleoffset, enums._ORIGIN.BottomCenter);

						_mole.MiscOverlay.Scale = _mole.BaseGraphic.Scale * 0.75f;
						
						// _valid is added to every key, so the flag swings around the mole's
						// facing; at 270 it swings between 280 and 225 degrees.
						Graph.CLinear _temp2 = new Graph.CLinear();
						_temp2.Add(new Vector4(0.0f + _valid, 0.0f, 0.0f, 0.0f),0.0f);
						_temp2.Add(new Vector4(10.0f + _valid, 0.0f, 0.0f, 0.0f),250.0f);
						_temp2.Add(new Vector4(-45.0f + _valid, 0.0f, 0.0f, 0.0f),750.0f);
						_temp2.Add(new Vector4(10.0f + _valid, 0.0f, 0.0f, 0.0f),1250.0f);
						
						_temp2.Add(new Vector4(-45.0f + _valid, 0.0f, 0.0f, 0.0f),1750.0f);
						_temp2.Add(new Vector4(10.0f + _valid, 0.0f, 0.0f, 0.0f),2250.0f);
						_temp2.Add(new Vector4(-45.0f + _valid, 0.0f, 0.0f, 0.0f),2750.0f);
						
						_temp2.Add(new Vector4(10.0f + _valid, 0.0f, 0.0f, 0.0f),3250.0f);
						_temp2.Add(new Vector4(-45.0f + _valid, 0.0f, 0.0f, 0.0f),3750.0f);
						_temp2.Add(new Vector4(10.0f + _valid, 0.0f, 0.0f, 0.0f),4250.0f);
						_temp2.Add(new Vector4(-45.0f + _valid, 0.0f, 0.0f, 0.0f),4750.0f);
						
						_mole.MiscOverlay.Add (enums._TRANSFORM.Rotation, _temp2);
					}
				}
				else
				{
					if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.BattleMode)
					{
						Vector2 _temp = new Vector2(0.0f, 0.0f);	
						_mole.MiscOverlay.Load("Textures/moles/medic_stethoscope", _temp, enums._ORIGIN.Center);
					}
					else
					{
						_moleoffset.y += 10.0f;
						_mole.MiscOverlay.Load("Textures/moles/medic_stethoscope", _moleoffset, enums._ORIGIN.Center);
					}
					_mole.MiscOverlay.Visible = true;
					_mole.MiscOverlay.Scale = _mole.BaseGraphic.Scale;
					_mole.MiscOverlay.m_RotationOffset = 0.0f;
				}
			}
		}
	}

	/// <summary>
	/// Changes effect volume only, through m_GlobalSoundVolume; music keeps its own volume.
	/// </summary>
	public void EnableSound(bool _value)
	{
		if(_value == true)
		{
			m_GlobalSoundVolume = 1.0f;
		}
		else
		{
			m_GlobalSoundVolume = 0.0f;
		}
	}

	/// <summary>
	/// Plays the firing clip at 0.85 on the next pool source and then the cannon sound through
	/// PlaySound, so one shot uses two pool slots.
	/// </summary>
	public void FireGun(MoleData _mole)
	{
		audioComp[m_AudioID].clip = gunFiringClip;
		audioComp[m_AudioID].volume = 0.85f * m_GlobalSoundVolume;
		audioComp[m_AudioID].Play();
		audioComp[m_AudioID].loop = false;
		AddAudioID();
		Game.m_pInstance.MainGame.PlaySound("Audio/cannon", 1.0f);

		_mole.MuzzleFlash.DeleteAnims();

		// Outside battle mode the flash sits at a fixed screen position for each hole ID from 0 to
		// 7; any other ID leaves it at (0, 0).
		Vector2 _position = new Vector2(0.0f, 0.0f);
		if(_mole.ID == 0)
		{
			_position.x = 178.0f;
			_position.y = 648.0f;
		}

		if(_mole.ID == 1)
		{
			_position.x = 511.0f;
			_position.y = 644.0f;
		}
		
		if(_mole.ID == 2)
		{
			_position.x = 856.0f;
			_position.y = 646.0f;
		}

		if(_mole.ID == 3)
		{
			_position.x = 358.0f;
			_position.y = 499.0f;
		}

		if(_mole.ID == 4)
		{
			_position.x = 671.0f;
			_position.y = 502.0f;
		}

		if(_mole.ID == 5)
		{
			_position.x = 229.0f;
			_position.y = 403.0f;
		}

		if(_mole.ID == 6)
		{
			_position.x = 514.0f;
			_position.y = 400.0f;
		}

		if(_mole.ID == 7)
		{
			_position.x = 806.0f;
			_position.y = 390.0f;
		}

		Graph.CLinear _temp = new Graph.CLinear();
		_temp.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f),0.0f);
		_temp.Add(new Vector4(0.5f, 0.0f, 0.0f, 0.0f),75.0f);
		_temp.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f),350.0f);
		_temp.DeleteWhenFinished = true;
		_temp.Loopable = false;
		
		// In battle mode the flash goes 450 scaled units in front of the base, to the left for IDs
		// below 8 and to the right otherwise, and does its own scaling.
		if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.BattleMode)
		{
			_position = _mole.BaseGraphic.Position;
			_mole.MuzzleFlash.IgnoreScalingCalc = true;

			if(_mole.ID < 8)
			{
				_position.x -= ((450.0f * _mole.BaseGraphic.Scale) * Util.WidthDiv());
			}
			else
			{
				_position.x += ((450.0f * _mole.BaseGraphic.Scale) * Util.WidthDiv());
			}
		}
		else
		{
			_mole.MuzzleFlash.IgnoreScalingCalc = false;
		}
		_mole.MuzzleFlash.Position = _position;

		// Flash fades to 0.5 by 75 ms and out by 350 ms, then deletes itself.
		_mole.MuzzleFlash.Add(enums._TRANSFORM.Fade, _temp);

		// Marks the shot as taken, so Render does not fire this gunner again before its next
		// spawn.
		_mole.FiredGun = true;
	}

	/// <summary>
	/// Miss sound: ricochet at 0.4 times the global volume on the next pool source.
	/// </summary>
	public void HitSand()
	{
		audioComp[m_AudioID].clip = missedClip;
		audioComp[m_AudioID].volume = 0.4f * m_GlobalSoundVolume;
		audioComp[m_AudioID].Play();
		audioComp[m_AudioID].loop = false;
		AddAudioID();
	}

	public void MusicStop(int _id)
	{
		musicComp[_id].Stop();
	}

	public void MusicSpeed(int _id, float _value)
	{
		musicComp[_id].pitch = _value;
	}

	public void MusicVolume(int _id, float _value)
	{
		musicComp[_id].volume = _value;
	}

	/// <summary>
	/// Loads _resource through Resources.Load on every call, with no cache by path, and plays it
	/// once on the current pool source at _volume times the global volume. The clip is kept in one
	/// of the AudioClip fields chosen by m_AudioClipID.
	/// </summary>
	public void PlaySound(string _resource, float _volume)
	{
		if(m_AudioClipID == 0)
		{
			AudioClip1 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
			audioComp[m_AudioID].clip = AudioClip1;
		}

		if(m_AudioClipID == 1)
		{
			AudioClip2 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
			audioComp[m_AudioID].clip = AudioClip2;
		}
		
		if(m_AudioClipID == 2)
		{
			AudioClip3 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
			audioComp[m_AudioID].clip = AudioClip3;
		}
		
		if(m_AudioClipID == 3)
		{
			AudioClip4 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
			audioComp[m_AudioID].clip = AudioClip4;
		}
		
		if(m_AudioClipID == 4)
		{
			AudioClip5 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
			audioComp[m_AudioID].clip = AudioClip5;
		}
		
		if(m_AudioClipID == 5)
		{
			AudioClip6 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
			audioComp[m_AudioID].clip = AudioClip6;
		}
		
		if(m_AudioClipID == 6)
		{
			AudioClip7 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
			audioComp[m_AudioID].clip = AudioClip7;
		}
		
		if(m_AudioClipID == 7)
		{
			AudioClip8 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
			audioComp[m_AudioID].clip = AudioClip8;
		}
		
		if(m_AudioClipID == 8)
		{
			AudioClip9 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
			audioComp[m_AudioID].clip = AudioClip9;
		}
		
		if(m_AudioClipID == 0)
		{
			AudioClip10 = Resources.Load(_resource, typeof(AudioClip)) as AudioClip;
			audioComp[m_AudioID].clip = AudioClip10;
		}
		

		audioComp[m_AudioID].volume = _volume * m_GlobalSoundVolume;
		audioComp[m_AudioID].Play();
		audioComp[m_AudioID].loop = false;
		
		// The clip slot wraps at 5, so slot counter and pool index advance together.
		m_AudioClipID++;
		if(m_AudioClipID >= 5)
		{
			m_AudioClipID = 0;
		}
		
		AddAudioID();
	}
	
	/// <summary>
	/// Advances the effect-source index, wrapping from 4 back to 0.
	/// </summary>
	private void AddAudioID()
	{
		m_AudioID++;
		if(m_AudioID >= 5)
		{
			m_AudioID = 0;
		}
	}
	
	/// <summary>
	/// With _userandom false the sound always plays. Otherwise it plays when a roll of 0 to 99 is
	/// at least 50 + 2 times the level: level 5 gives 60, so rolls 60 to 99 pass, 40 percent.
	/// </summary>
	private bool AllowedSound(bool _userandom)
	{
		if(_userandom == false)
		{
			return true;
		}
		
		int _id = Game.m_pInstance.MainGame.GameDetails.Level;
		int _percent = 50 + (_id * 2);
		int _range = Random.Range(0, 100);

		if(_range >= _percent)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	private void CreateMoleSound(Game_Data.Mole _mole)
	{
		string _temp = _mole.Name.ToLower();

		switch(_temp)
		{
			case "softhat":	
				break;
				
			case "general":
				break;
				
			case "doublehit":
				break;
				
			case "gunner":
				break;
				
			case "gunnerheavy":
				break;
				
			case "medic":
				break;
				
			case "whiteflag":
				break;
				
			case "radio":
				break;
				
			case "flyboy":
				break;
				
			case "sniper":
				break;
				
			case "parachute":
				break;
				
			case "bullybeef":
				break;
		}
	}
		
	/// <summary>
	/// Plays the hit voice for a mole. The switch compares the whole lower-cased name, unlike the
	/// substring tests elsewhere, so a name must equal a case label apart from case. ProcessMoles
	/// decrements HitPointsLeft before calling this, so the point-based cases see the points
	/// remaining after the hit.
	/// </summary>
	private void HitMoleSound(Game_Data.Mole _mole, MoleData _moledata, bool _forcewhiteflag = false)
	{

		// Flagged moles use this path whatever their type: rolls 0 to 19 play hold-fire, 20 to 99
		// the medic line, so 20 and 80 percent.
		if(_forcewhiteflag == true)
		{
			int _whiteflag = Random.Range(0, 100);
			
			if(_whiteflag >= 0 && _whiteflag < 20)
			{
				PlaySound("Audio/voice/holdFire02", 1.0f);
			}
			else if(_whiteflag >= 20 && _whiteflag <= 100)
			{
				PlaySound("Audio/voice/medic", 1.0f);
			}

			return;
		}

		string _temp = _mole.Name.ToLower();
		
		switch(_temp)
		{
			// The first two quarters play the same clip, so huh has 50 percent, uh-oh 25 and ooh
			// 25.
			case "softhat":	
				if(AllowedSound(false) == true)
				{
					int _soundid = Random.Range(0, 100);
						
						if(_soundid >= 0 && _soundid < 25)
						{
							PlaySound("Audio/voice/softtop_huh", 1.0f);
						}
						else if(_soundid >= 25 && _soundid < 50)
						{
							PlaySound("Audio/voice/softtop_huh", 1.0f);
						}
						else if(_soundid >= 50 && _soundid < 75)
						{
							PlaySound("Audio/voice/softtop_uhoh", 1.0f);
						}
						else if(_soundid >= 75 && _soundid <= 100)
						{
							PlaySound("Audio/voice/softtop_ooh", 1.0f);
						}
				}
				break;
				
			// Outside a frenzy a general coughs; during one the quarters alternate, so frenzy01
			// and frenzy02 get 50 percent each.
			case "general":
				if(AllowedSound(false) == true)
				{
					if(RunningWaveBonus == false)
					{
						PlaySound("Audio/voice/frenzy_cough", 1.0f);
					}
					else
					{
						int _soundid2 = Random.Range(0, 100);

						if(_soundid2 >= 0 && _soundid2 < 25)
						{
							PlaySound("Audio/voice/frenzy01", 1.0f);
						}
						else if(_soundid2 >= 25 && _soundid2 < 50)
						{
							PlaySound("Audio/voice/frenzy02", 1.0f);
						}
						else if(_soundid2 >= 50 && _soundid2 < 75)
						{
							PlaySound("Audio/voice/frenzy01", 1.0f);
						}
						else if(_soundid2 >= 75 && _soundid2 <= 100)
						{
							PlaySound("Audio/voice/frenzy02", 1.0f);
						}
					}
				}
				break;
				
			// One point left after the hit plays the first line, none left the second.
			case "doublehit":
				if(AllowedSound(false) == true)
				{
					if(_moledata.HitPointsLeft == 1)
					{
						PlaySound("Audio/voice/hardTop01", 1.0f);
					}
					else if(_moledata.HitPointsLeft == 0)
					{
						PlaySound("Audio/voice/hardTop02", 1.0f);
					}
				}			
				break;
				
			case "gunner":
				if(AllowedSound(false) == true)
				{
					if(_moledata.HitPointsLeft == 1)
					{
						PlaySound("Audio/voice/treadA01", 1.0f);
					}
					else if(_moledata.HitPointsLeft == 0)
					{
						PlaySound("Audio/voice/treadA02", 1.0f);
					}
				}	
				break;
				
			// Heavy gunners have three stages: 2, 1 and 0 points left each have their own line.
			case "gunnerheavy":
				if(AllowedSound(false) == true)
				{
					if(_moledata.HitPointsLeft == 2)
					{
						PlaySound("Audio/voice/treadB01", 1.0f);
					}
					else if(_moledata.HitPointsLeft == 1)	
					{
						PlaySound("Audio/voice/treadB02", 1.0f);
					}
					else if(_moledata.HitPointsLeft == 0)
					{
						PlaySound("Audio/voice/treadB03", 1.0f);
					}
				}	
				break;
				
			case "medic":
				if(AllowedSound(false) == true)
				{
					PlaySound("Audio/voice/medic", 1.0f);
				}
				break;
				
			// Same 20 to 80 split as the forced white-flag path.
			case "whiteflag":
				int _whiteflag = Random.Range(0, 100);
				
				if(_whiteflag >= 0 && _whiteflag < 20)
				{
					PlaySound("Audio/voice/holdFire02", 1.0f);
				}
				else if(_whiteflag >= 20 && _whiteflag <= 100)
				{
					PlaySound("Audio/voice/medic", 1.0f);
				}
				break;
				
			case "radio":
				if(AllowedSound(false) == true)
				{
					PlaySound("Audio/voice/ham", 1.0f);
				}
				break;
				
			case "flyboy":
				if(AllowedSound(false) == true)
				{
					PlaySound("Audio/voice/flyboy", 1.0f);
				}
				break;
				
			case "sniper":
				if(AllowedSound(false) == true)
				{
					PlaySound("Audio/voice/sniper", 1.0f);
				}
				break;
				
			case "parachute":
				if(AllowedSound(false) == true)
				{
					PlaySound("audio/Powerup3", 1.0f);
				}
				break;
				
			case "bullybeef":
				if(AllowedSound(false) == true)
				{
					PlaySound("audio/Powerup3", 0.9f);
				}
				break;
		}
	}
	
	public List<Game_Data.Mole> MoleListPtr
	{
		get { return m_MoleListPtr; }
		set { m_MoleListPtr = value; }
	}

	/// <summary>
	/// Stops every mole on the board: base animations are deleted, moles become Static and
	/// unclickable, and the bonus overlay is hidden. Battle mode covers both lists. Hat, face and
	/// overlay animations are left as they are.
	/// </summary>
	public void ResetMoleUV()
	{
		int _maxcount = 1;

		if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.BattleMode)
		{
			_maxcount = 2;
		}

		for(int i=0; i<_maxcount; i++)
		{
			if(i == 0)
			{
				m_pMoles = m_pMolesDefender;
			}
			else
			{
				m_pMoles = m_pMolesAttacker;
			}

			foreach(MoleData TempMole in m_pMoles)
			{
				TempMole.BaseGraphic.DeleteAnims();
				TempMole.AllowedToBeClicked = false;
				TempMole.State = MoleState.Static;
				TempMole.BonusOverlay.Visible = false;
			}
		}
	}

	/// <summary>
	/// Sends every mole back to rest over 500 ms and marks it TurnedOff and unclickable. Moles
	/// still up or rising are taken off LevelMoleCount, so they do not count against the target
	/// bar. TurnedOff holes are skipped by CreateMole's random search, which needs Static, until a
	/// forced spawn or ResetMoleUV changes them.
	/// </summary>
	public void ForceMolesOff(bool _endoflevel)
	{
		int _maxcount = 1;
		
		if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.BattleMode)
		{
			_maxcount = 2;
		}
		
		for(int i=0; i<_maxcount; i++)
		{
			if(i == 0)
			{
				m_pMoles = m_pMolesDefender;
			}
			if(i == 1)
			{
				m_pMoles = m_pMolesAttacker;
			}
			
			foreach(MoleData TempMole in m_pMoles)
			{
				if(TempMole.State == MoleState.Upright || TempMole.State == MoleState.GoingUp)
				{
					Game.m_pInstance.MainGame.GameDetails.LevelMoleCount--;
				}
				
				TempMole.BaseGraphic.DeleteAnims();
				
				Vector3 _moleoffset = (Vector3)TempMole.BaseGraphic.m_TransformOffset;
				
				// Upright modes return y to 0 and battle mode returns x to 0. Example: a mole at y
				// = -175 slides to 0 over 500 ms, and the animation then deletes itself.
				Graph.CLinear _temp = new Graph.CLinear();
				
				if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.SinglePlayer || Game.m_pInstance.MainGame.GameType == _GAMETYPE.MultiPlayerNetwork)
				{
					_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f),0.0f);
					_temp.Add(new Vector4(_moleoffset.x, 0.0f, 0.0f, 0.0f), 500.0f);
				}
				else
				{
					if(TempMole.AreWeDefender == true)
					{
						_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f),0.0f);
						_temp.Add(new Vector4(0.0f, _moleoffset.y, 0.0f, 0.0f), 500.0f);
					}
					else
					{
						_temp.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f),0.0f);
						_temp.Add(new Vector4(0.0f, _moleoffset.y, 0.0f, 0.0f), 500.0f);
					}
				}

				_temp.DeleteWhenFinished = true;
				_temp.Loopable = false;
				
				TempMole.BaseGraphic.Add(enums._TRANSFORM.Position, _temp);
				TempMole.State = MoleState.TurnedOff;
				
				TempMole.AllowedToBeClicked = false;
				TempMole.BonusOverlay.Visible = false;
			}
		}
	}
	
	/// <summary>
	/// Spawns a group of one to four moles on side _id, defender for 0 and attacker otherwise. The
	/// group size comes from the level's MultiplePercentages made cumulative, and is capped at the
	/// number of holes with no running animation.
	/// </summary>
	private void CreateNewMoleAnimation(int _id)
	{
		if(_id == 0)
		{
			m_pMoles = m_pMolesDefender;
		}
		else
		{
			m_pMoles = m_pMolesAttacker;
		}
		
		Game_Data.LevelData _leveldata = Game.m_pInstance.GameData.LevelDataID(Game.m_pInstance.MainGame.GameDetails.Level);
		Vector4 _mp = _leveldata.Timings.MultiplePercentages;
		
		int _howmanymolesianims = FreeMoleAnims();
		int _percent = Random.Range(0, 100);
		int _howmany = 0;
		
		// Example: (50, 30, 15, 5) becomes (50, 80, 95, 100), so a roll of 62 gives two moles. If
		// the four values sum to less than 100, a roll past the total leaves _howmany at 0 and
		// nothing spawns.
		Vector4 _mp2 = _mp;
		_mp2.y = _mp.x + _mp.y;
		_mp2.z = _mp.x + _mp.y + _mp.z;
		_mp2.w = _mp.x + _mp.y + _mp.z + _mp.w;
		
		if(_percent >= 0.0f && _percent < _mp2.x)
		{
			_howmany = 1;
		}
		else if(_percent >= _mp2.x && _percent < _mp2.y)
		{
			_howmany = 2;
		}
		else if(_percent >= _mp2.y && _percent < _mp2.z)
		{
			_howmany = 3;
		}
		else if( _percent >= _mp2.z && _percent < _mp2.w)
		{
			_howmany = 4;
		}

		if(_howmany >= _howmanymolesianims)
		{
			_howmany = _howmanymolesianims;
		}

		for(int i=0; i<_howmany; i++)
		{
			CreateMole();
		}
	}
	
	/// <summary>
	/// Counts holes in the current m_pMoles list whose base has no animation, whatever their State.
	/// </summary>
	private int FreeMoleAnims()
	{
		int _temp = 0;
		
		foreach(MoleData TempMole in m_pMoles)
		{
			if(TempMole.BaseGraphic.AnimCount == 0)
			{
				_temp++;
			}
		}

		return _temp;
	}
	
	/// <summary>
	/// Counts mole types with a positive percentage in the level's list.
	/// </summary>
	private int AllowedMolesInLevel(List<Game_Data.LevelMoleData> moledata)
	{
		int _temp = 0;

		for(int i=0; i<moledata.Count; i++)
		{
			if(moledata[i].Percentage > 0.0f)
			{
				_temp++;
			}
		}

		return _temp;
	}
	
	/// <summary>
	/// Places one mole. With no forced hole it searches randomly for a free Static hole; with no
	/// forced mole it picks a type from the level's percentages, then applies the substitution
	/// rules below. Forced values, as used by the frenzy, skip the hole search and the percentage
	/// pick, but still pass through the substitutions.
	/// </summary>
	private void CreateMole(int _forcedhole = -1, int _forcedmole = -1, bool _bonusmole = false)
	{
		Game_Data.LevelData _leveldata = Game.m_pInstance.GameData.LevelDataID(Game.m_pInstance.MainGame.GameDetails.Level);
		List<Game_Data.LevelMoleData> _percentages = _leveldata.PercentageMoleData;
		
		bool haveweavailablehole = false;
		bool createmole = true;
		int _count = 0;
		
		int _rndhole=0, _rndmole=0;
		float _total = 0.0f;
		
		List<MolePercentageData> tempmolepercentage = new List<MolePercentageData>();

		// Builds running totals. Example: 60, 30 and 10 give 60, 90 and 100, so a roll of 75 picks
		// the second type. The positive percentages must reach at least 99 for every roll from 0
		// to 99 to find an entry; otherwise _rndmole stays -1 and indexing MoleList with it fails.
		for(int i=0; i<_percentages.Count; i++)
		{
			if(_percentages[i].Percentage > 0.0f)
			{
				_total += _percentages[i].Percentage;
				
				tempmolepercentage.Add(new MolePercentageData(_total, i, _percentages[i].Name));
			}
		}
		
		if(_forcedhole == -1)
		{
			do
			{
				// Up to 20 random picks are tried. After the twentieth miss the loop ends with
				// createmole false, so this call spawns nothing.
				_rndhole = Random.Range(0,m_pMoles.Count);
				
				if(m_pMoles[_rndhole].BaseGraphic.AnimCount == 0 && m_pMoles[_rndhole].State == MoleState.Static)
				{
					haveweavailablehole = true;
					break;
				}
				
				_count++;
				
				if(_count >= 20)
				{
					haveweavailablehole = true;
					createmole = false;
				}
				
			} while(haveweavailablehole == false);
		}
		else
		{
			createmole = true;
			_rndhole = _forcedhole;
		}
		
		Vector2 _offset = new Vector2(0.0f, 0.0f);
		
		if(createmole == true)
		{
			// Frenzy moles do not add to LevelMoleCount, so they never change the target bar's
			// divisor.
			if(_bonusmole == false)
			{
				Game.m_pInstance.MainGame.GameDetails.LevelMoleCount++;
			}

			// Read from the layout by list index, the same index used for m_pMoles below.
			double _tempscale = Game.m_pInstance.GameData.LevelLayoutID(0).Items[_rndhole].Scale;
			
			// Zeroed so the new animation's keyframes start from the hole position.
			m_pMoles[_rndhole].BaseGraphic.m_TransformOffset = new Vector2(0,0);
			
			Game_Data GameData = Game.m_pInstance.GameData;
			
			int _percent = Random.Range(0, 100);
			
			_rndmole = -1;
			
			if(_forcedmole == -1)
			{
				for(int i=0; i<tempmolepercentage.Count; i++)
				{
					if(_rndmole == -1)
					{
						if(_percent <= tempmolepercentage[i].m_Percentage)
						{
							// The level entry's name is matched as a substring of MoleList names,
							// and the first match in MoleList order wins, so the order decides
							// between names that contain one another.
							for(int j=0; j<GameData.MoleList.Count; j++)
							{
								if(GameData.MoleList[j].Name.IndexOf(tempmolepercentage[i].m_Name, System.StringComparison.OrdinalIgnoreCase) != -1)
								{
									_rndmole = j;
									break;
								}
							}
						}
					}
				}
			}
			else
			{
				_rndmole = _forcedmole;
			}

			
			// Parachute check
			if(_rndmole == 10 && m_pParachuteData.CheckIfParachuteAllowed() == false)
			{
				_rndmole = 2;
			}
			
			// No parachute in the first six holes
			if(_rndmole == 10 && _rndhole <= 5)
			{
				_rndmole = 2;
			}

			// No parachute or bully beef in battle and network modes
			if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.BattleMode || Game.m_pInstance.MainGame.GameType == _GAMETYPE.MultiPlayerNetwork)
			{
				if(_rndmole == 10 || _rndmole == 11)
				{
					// Rolls 51 to 99 swap in type 2 and 0 to 50 type 0, so 49 and 51 percent.
					if(Random.Range(0, 100) > 50)
					{
						_rndmole = 2;
					}
					else
					{
						_rndmole = 0;
					}
				}
			}

			// Make sure mole 5 doesn't appear twice in a row
				if(Game.m_pInstance.MainGame.GameDetails.PreviousMoleID != -1 && _rndmole == 5 && Game.m_pInstance.MainGame.GameDetails.PreviousMoleID == 5)
				{
					_rndmole = 2;
				}
			
			// Below 4 seconds on the level bar, outside a wave, no special moles can appear
			if(Game.m_pInstance.MainGame.GameDetails.LevelBar.BelowTime(4.0f) == true && RunningWaveBonus == false)
			{
				if(_rndmole == 1 || _rndmole == 10 || _rndmole == 11)
				{
					_rndmole = 2;
				}
			}
			
			// Below 3 seconds on the level bar it flashes
			if(Game.m_pInstance.MainGame.GameDetails.LevelBar.BelowTime(3.0f) == true)
			{
				// The level-bar flash is re-decided on every spawn, not every frame.
				Game.m_pInstance.MainGame.GameDetails.LevelBar.AllowFlash = true;
			}
			else
			{
				Game.m_pInstance.MainGame.GameDetails.LevelBar.AllowFlash = false;
			}
			CreateMoleSound(GameData.MoleList[_rndmole]);
			
			// Display time in milliseconds, to match the keyframe times used by the animation
			// builders.
			double _displayvalue = GameData.MoleList[_rndmole].DisplayTime * 1000.0f;
			double _multiplier = Game.m_pInstance.GameData.LevelDataID(Game.m_pInstance.MainGame.GameDetails.Level).Timings.StartTimeMoleStaysFor.Value;

			// The animation is built before the facing is reset and hat and face are reloaded,
			// because building it replaces the base texture and origin.
			AddMoleAnimation(m_pMoles[_rndhole], _rndmole, (float)_displayvalue, (float)_multiplier);
			
			// Adjust mole rotation
			ResetMoleRotation(_rndhole);
			
			m_pMoles[_rndhole].HatGraphic.Visible = true;
			m_pMoles[_rndhole].FaceGraphic.Visible = true;
			m_pMoles[_rndhole].StarsOverlay.Visible = false;
			m_pMoles[_rndhole].FiredGun = false;

			// If the mole is a general, he might or might not wear a hat
			if(_rndmole == 1)
			{
				// A general keeps his hat when the roll of 0 to 99 is at most
				// GeneralHatPercentage: with 30, rolls 0 to 30 keep it, 31 of 100.
				int _rndhat = Random.Range(0,100);
				
				if(_rndhat > GameDetails.GeneralHatPercentage)
				{
					m_pMoles[_rndhole].HatGraphic.Visible = false;
				}
			}

			if(RunningWaveBonus == true)
			{
				m_pMoles[_rndhole].HatGraphic.Visible = false;
			}

			// Hat offset: y is scaled and lifted 20 scaled units. The helper may move it further
			// for a defending sniper, and ModifyStartGraphic turns it a quarter in battle mode.
			_offset = GameData.MoleList[_rndmole].Resource.Hat.Offset;
			_offset.y *= (float)_tempscale;
			_offset.y += (20.0f * (float)_tempscale);
			string _hat = ChangeGraphicHatIfNeeded(GameData, _rndmole, m_pMoles[_rndhole], ref _offset);

			ModifyStartGraphic(_hat, enums._ORIGIN.Center, m_pMoles[_rndhole].HatGraphic, _offset, (float)_tempscale, true, m_pMoles[_rndhole].AreWeDefender);
			
			_offset = GameData.MoleList[_rndmole].Resource.FaceNormal.Offset;
			_offset.y *= (float)_tempscale;
			string _face = ChangeGraphicFaceIfNeeded(GameData, _rndmole, m_pMoles[_rndhole]);

			ModifyStartGraphic(_face, enums._ORIGIN.Center, m_pMoles[_rndhole].FaceGraphic, _offset, (float)_tempscale, true, m_pMoles[_rndhole].AreWeDefender);

			// The type is stored before clicks are enabled, since ProcessMoles reads MolePtr for
			// every clickable mole.
			m_pMoles[_rndhole].MolePtr = GameData.MoleList[_rndmole];
			m_pMoles[_rndhole].AllowedToBeClicked = true;
			m_pMoles[_rndhole].HitPointsLeft = m_pMoles[_rndhole].MolePtr.HitPoints;
			m_pMoles[_rndhole].State = MoleState.GoingUp;
			m_pMoles[_rndhole].BonusMole = _bonusmole;
			// Remembered for the rule that stops type 5 from appearing twice in a row.
			Game.m_pInstance.MainGame.GameDetails.PreviousMoleID = _rndmole;
		}
	}
	
	/// <summary>
	/// Chooses the hat texture. Single player and attacker holes use the standard hats; defender
	/// holes in the other modes use sailor variants. A defending sniper also has its hat offset
	/// moved by (16, 172) scaled, through the ref parameter.
	/// </summary>
	private string ChangeGraphicHatIfNeeded(Game_Data _gamedata, int _rnd, MoleData _moledata, ref Vector2 _offset)
	{
		string _resource = _gamedata.MoleList[_rnd].Resource.Hat.Graphic;
		string _name = _gamedata.MoleList[_rnd].Name;

		if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.SinglePlayer || _moledata.AreWeDefender == false)
		{
			if(_name.IndexOf("softhat", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_resource = "Textures/moles/softtop_hat";
			}
			else if(_name.IndexOf("doublehit", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_resource = "Textures/moles/doublehit_hat";
			}
			else if(_name.IndexOf("general", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_resource = "Textures/moles/general_hat";
			}
		}
		else
		{
			if(_name.IndexOf("softhat", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_resource = "Textures/moles/sailor_soft_hat";
			}
			else if(_name.IndexOf("doublehit", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_resource = "Textures/moles/doublehit_sailor_hat";
			}
			else if(_name.IndexOf("general", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_resource = "Textures/moles/general_hat_sailor";
			}
			else if(_name.IndexOf("radio", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_resource = "Textures/moles/radio_hat_sailor";
			}
			else if(_name.IndexOf("sniper", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_resource = "Textures/moles/diver_hat";
				if(_moledata.AreWeDefender == true)
				{
					_offset.y += (172.0f * _moledata.BaseGraphic.Scale);
					_offset.x += (16.0f * _moledata.BaseGraphic.Scale);
				}
			}
		}
		
		return _resource;
	}
	
	/// <summary>
	/// Only generals change face: the standard version for single player and attackers, the sailor
	/// version for defenders in the other modes.
	/// </summary>
	private string ChangeGraphicFaceIfNeeded(Game_Data _gamedata, int _rnd, MoleData _moledata)
	{
		string _resource = _gamedata.MoleList[_rnd].Resource.FaceNormal.Graphic;
		string _name = _gamedata.MoleList[_rnd].Name;
		
		if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.SinglePlayer || _moledata.AreWeDefender == false)
		{
			if(_name.IndexOf("general", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_resource = "Textures/moles/general_normal";
			}
		}
		else
		{
			if(_name.IndexOf("general", System.StringComparison.OrdinalIgnoreCase) != -1)
			{
				_resource = "Textures/moles/general_normal_sailor";
			}
		}
		
		return _resource;
	}

	/// <summary>
	/// Sets one facing on all five mole sprites: 0 outside battle mode, 270 for defenders and 90
	/// for attackers. _id indexes the current m_pMoles list.
	/// </summary>
	private void ResetMoleRotation(int _id)
	{
		float rotation_offset = 0.0f;
		if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.BattleMode)
		{
			if(m_pMoles[_id].AreWeDefender == true)
			{
				rotation_offset = 270.0f;
			}
			else
			{
				rotation_offset = 90.0f;
			}
		}

		m_pMoles[_id].BaseGraphic.m_RotationOffset = rotation_offset;
		m_pMoles[_id].FaceGraphic.m_RotationOffset = rotation_offset;
		m_pMoles[_id].HatGraphic.m_RotationOffset = rotation_offset;
		m_pMoles[_id].BonusOverlay.m_RotationOffset = rotation_offset;
		m_pMoles[_id].MiscOverlay.m_RotationOffset = rotation_offset;
	}

	/// <summary>
	/// Clears every touch record the controller reports, skipping null entries.
	/// </summary>
	private void ClearTouches()
	{
		Game_Controller.CTouch temp = null;

		for(int i=0; i<Game.m_pInstance.GameController.HowManyTouches(); i++)
		{
			temp = Game.m_pInstance.GameController.TouchData(i);

			if(temp != null)
			{
				temp.Clear();
			}
		}
	}

	/// <summary>
	/// Starts a general's hat throw: the base switches to the flip-hat texture, hat and face are
	/// hidden, and the state becomes ThrowingHat. The mole stays clickable, and a tap on it in this
	/// state starts a frenzy in ProcessMoles.
	/// </summary>
	private void BuildHatAnim(MoleData _mole)
	{
		_mole.BaseGraphic.Load("Textures/moles/generalfliphat");

		_mole.HatGraphic.Visible = false;
		_mole.FaceGraphic.Visible = false;
		_mole.State = MoleState.ThrowingHat;
		
		_mole.BaseGraphic.DeleteAnims();
		
		double _temp = _mole.BaseGraphic.Scale;
		
		Vector3 _moleoffset = (Vector3)_mole.BaseGraphic.m_TransformOffset;
		
		// Jumps to 90 percent of 600 scaled units by 600 ms, peaks at 750, drops back to 90
		// percent at 900 and lands at 1500.
		Graph.CLinear _temp2 = new Graph.CLinear();
		_temp2.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f),0.0f);
		_temp2.Add(new Vector4(_moleoffset.x, _moleoffset.y-(600.0f * (float)(_temp*0.9f)),0.0f, 0.0f),600.0f);
		_temp2.Add(new Vector4(_moleoffset.x, _moleoffset.y-(600.0f * (float)(_temp)),0.0f, 0.0f),750.0f);
		_temp2.Add(new Vector4(_moleoffset.x, _moleoffset.y-(600.0f * (float)(_temp*0.9f)),0.0f, 0.0f),900.0f);
		_temp2.Add(new Vector4(_moleoffset.x, _moleoffset.y, 0.0f, 0.0f),1500.0f);
		
		_temp2.DeleteWhenFinished = false;
		_temp2.Loopable = false;
		
		// One full turn over 1200 ms, finished before the landing at 1500.
		Graph.CLinear _temp3 = new Graph.CLinear();
		_temp3.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f), 0.0f);
		_temp3.Add(new Vector4(360.0f, 0.0f, 0.0f, 0.0f), 1200.0f);
		
		_temp3.DeleteWhenFinished = false;
		_temp3.Loopable = false;
		
		_mole.BaseGraphic.Add(enums._TRANSFORM.Position, _temp2);
		_mole.BaseGraphic.Add(enums._TRANSFORM.Rotation, _temp3);
		_mole.BaseGraphic.Origin = enums._ORIGIN.Center;
		_mole.AllowedToBeClicked = true;
	}

	/// <summary>
	/// Runs in three phases: update the target bar from hits and misses, step every mole's state
	/// from its animations, then resolve this frame's touches into hits, score, time and lives.
	/// Nothing runs while paused.
	/// </summary>
	private void ProcessMoles()
	{
		if(m_pGameDetails != null)
		{
			if(m_pGameDetails.PlayPauseMenu.IsPaused == true)
			{
				return;
			}
		}

		// The bar is 215 units split evenly across the level's moles. Example: 10 moles with 3
		// missed give 21.5 times 7 = 150.5, which is 70 percent.
		float _width = (215.0f)/(GameDetails.LevelMoleCount);
		
		float _final = _width * (GameDetails.LevelMoleCount - GameDetails.MolesMissed);

		// With no moles and no misses the division yields infinity and the product with zero is
		// NaN, so the bar is shown full.
		if(float.IsNaN(_final))
		{
			_final = 215.0f;
		}

		GameDetails.TargetBar.SetValue(_final);

		GameDetails.PercentageComplete = _final;
		
		float _value = 0.4651163f * _final; // 100 / 215
		
		float _increment2 = 0.0039215689f/2.0f;

		Game_Data.LevelData _leveldata = Game.m_pInstance.GameData.LevelDataID(Game.m_pInstance.MainGame.GameDetails.Level);
		
		// One colour when the percentage meets the level's PercentageNeeded, another when it is
		// below.
		if(_value >= _leveldata.Timings.PercentageNeeded)
		{
			GameDetails.TargetBar.Graphic.Colour = new Color(_increment2 * 153, _increment2 * 255, _increment2 * 51, 1.0f);
		}
		else
		{
			GameDetails.TargetBar.Graphic.Colour = new Color(_increment2 * 255, _increment2 * 51, _increment2 * 51, 1.0f);
		}		
		
		
		bool haveweclickedamole = false;
		MoleData MoleGenericPtr = null;
		Game_Controller.CTouch Touch = null;
		int _frame = 0;
		bool _starchange = false;
		
		m_StarUpdateTimer -= Game.m_pInstance.FrameTick;
		if(m_StarUpdateTimer <= 0.0f)
		{
			_starchange = true;
			m_StarUpdateTimer = 0.04f;
		}
		
		int _maxcount = 1;
		
		if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.BattleMode)
		{
			_maxcount = 2;
		}
		
		for(int i=0; i<_maxcount; i++)
		{
			if(i == 0)
			{
				m_pMoles = m_pMolesDefender;
			}
			else
			{
				m_pMoles = m_pMolesAttacker;
			}
			
			foreach(MoleData TempMole in m_pMoles)
			{
				if(_starchange == true)
				{
					TempMole.FrameCount++;
					
					if(TempMole.FrameCount >= 19)
					{
						TempMole.FrameCount = 0;
					}
					
					// Frame numbers are zero-padded to two digits, so frame 7 loads
					// "stars/STARS_00007.png". Every mole reloads its star frame on each tick,
					// visible or not.
					string _starname = "stars/STARS_000" + TempMole.FrameCount.ToString("00") + ".png";
					
					// In battle mode the stars sit 200 scaled units to the side for defenders and
					// 225 for attackers, both turned to face the mole. Upright modes place them
					// 300 scaled units above.
					if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.BattleMode)
					{
						Vector2 _off = new Vector2(0.0f, 0.0f);
						Vector2 _off2 = new Vector2(0.0f, 0.0f);

						if(TempMole.AreWeDefender == true)
						{
							TempMole.StarsOverlay.Load(_starname, TempMole.BaseGraphic.Position, enums._ORIGIN.Center);
							TempMole.StarsOverlay.m_RotationOffset = 270.0f;
							
							_off.x -= 200.0f * TempMole.BaseGraphic.Scale;
							
							TempMole.MiscOverlay.m_RotationOffset = 270.0f;
							_off2.x += (((40) * TempMole.BaseGraphic.Scale)) * Util.WidthDiv(); 
						}
						else
						{
							TempMole.StarsOverlay.Load(_starname, TempMole.BaseGraphic.Position, enums._ORIGIN.Center);
							TempMole.StarsOverlay.m_RotationOffset = 90.0f;
							
							_off.x += 225.0f * TempMole.BaseGraphic.Scale;
							TempMole.MiscOverlay.m_RotationOffset = 90.0f;
							_off2.x -= ((40) * TempMole.BaseGraphic.Scale) * Util.WidthDiv();
						}
						
						TempMole.StarsOverlay.Position = _off;
						TempMole.MiscOverlay.IgnoreScalingCalc = true;
						TempMole.StarsOverlay.IgnoreScalingCalc = true;
					}
					else
					{
						TempMole.StarsOverlay.Load(_starname, new Vector2(0.0f, -300.0f * TempMole.BaseGraphic.Scale), enums._ORIGIN.Center);
						TempMole.StarsOverlay.m_RotationOffset = 0.0f;
						TempMole.MiscOverlay.m_RotationOffset = 0.0f;
						TempMole.MiscOverlay.IgnoreScalingCalc = false;
						TempMole.StarsOverlay.IgnoreScalingCalc = false;
					}
					
					TempMole.StarsOverlay.Scale = TempMole.BaseGraphic.Scale;
				}
				
				
				// Only moles with a position animation reach the state block; the else branch
				// below settles the rest.
				Baseitem.TransformItem _temp = TempMole.BaseGraphic.GetAnimType(enums._TRANSFORM.Position);
				if(_temp != null)
				{
					// When a rise or return animation has played to its end it is removed, the
					// mole goes Static, and DeductTime charges the miss.
					if(TempMole.State == MoleState.GoingDown || TempMole.State == MoleState.GoingUp)
					{
						Graph.CLinear _templinear = _temp.m_Transform;
						if(_templinear.TimeThroughAnim >= _templinear.MaxTime)
						{
							TempMole.BaseGraphic.DeleteAnims();
							TempMole.State = MoleState.Static;
							DeductTime(TempMole);
						}
					}
					
					if(RunningWaveBonus == true)
					{
						if(TempMole.State == MoleState.TurnedOff)
						{
							if(TempMole.BaseGraphic.AnimCount == 0)
							{
								_frame++;
							}
						}
					}
					
					if(TempMole.AllowedToBeClicked == true && TempMole.State != MoleState.Pressed && TempMole.FiredGun == false)
					{
						if(TempMole.State != MoleState.Pressed && TempMole.State != MoleState.ThrowingHat)
						{
							if(TempMole.MolePtr.Name.IndexOf("bullybeef", System.StringComparison.OrdinalIgnoreCase) == -1)
							{
								// Key id 0 means rising, 1 upright; 2 moves an upright mole to
								// DeductTime; 3 or more ends the mole. With the generic keys at 0,
								// 400, D - 400 and D, these ids cover the rise, the hold and the
								// return.
								int _keyid = _temp.m_Transform.CurrentKeyID();

								if(_keyid >= 0 && _keyid < 1)
								{
									TempMole.State = MoleState.GoingUp;
								}
								else if(_keyid >= 1 && _keyid < 2)
								{
									TempMole.State = MoleState.Upright;
								}
								else if(_keyid >= 2 && _keyid < 3)
								{
									if(TempMole.State == MoleState.Upright)
									{
										TempMole.State = MoleState.DeductTime;
									}
								}
								else if(_keyid >= 3)
								{
									TempMole.State = MoleState.Finished;
									TempMole.AllowedToBeClicked = false;
									TempMole.State = MoleState.Static;
									TempMole.BaseGraphic.DeleteAnims();
								}
							}
							else
							{
								// Bullybeef has no key mapping: it stays in its current state
								// until all its base animations end, then becomes Static and
								// unclickable.
								if(TempMole.BaseGraphic.AnimCount == 0)
								{
									TempMole.State = MoleState.Static;
									TempMole.AllowedToBeClicked = false;
									TempMole.BaseGraphic.DeleteAnims();
								}
							}
						}
						
						// A hat throw ends when its animation finishes; the general then goes
						// Static.
						if(TempMole.State == MoleState.ThrowingHat)
						{
							if(_temp.m_Transform.Finished() ==  true)
							{
								TempMole.State = MoleState.Static;
								TempMole.BaseGraphic.DeleteAnims();
							}
						}
						
						// Outside a frenzy a normal mole in DeductTime starts down, and the
						// end-of-animation check above then charges the miss. During a frenzy wave
						// moles keep going until key 3 ends them.
						if(RunningWaveBonus == false)
						{
							if(TempMole.State == MoleState.DeductTime)
							{
								if(TempMole.BonusMole == false)
								{
									TempMole.State = MoleState.GoingDown;
								}
							}
						}
					}
				}
				else
				{
					// A pressed mole reaches this branch once the drop-away animation added during
					// scoring deletes itself. A general still wearing his hat then throws it, in
					// single player only; every other pressed mole goes Static.
					if(TempMole.State == MoleState.Pressed)
					{
						if(Random.Range(0, 100) > 0 && TempMole.BonusMole == false)
						{
							if(TempMole.MolePtr.Name.IndexOf("General", System.StringComparison.OrdinalIgnoreCase) != -1)
							{
								if(TempMole.HatGraphic.Visible == true)
								{
									if((int)Game.m_pInstance.MainGame.GameType == (int)_GAMETYPE.SinglePlayer)
									{
										BuildHatAnim(TempMole);
									}
									else
									{
										TempMole.State = MoleState.Static;
										TempMole.BaseGraphic.DeleteAnims();
									}
								}
								else
								{
									TempMole.State = MoleState.Static;
									TempMole.BaseGraphic.DeleteAnims();
								}
							}
							else
							{
								TempMole.State = MoleState.Static;
								TempMole.BaseGraphic.DeleteAnims();
							}
						}
						else
						{
							TempMole.State = MoleState.Static;
							TempMole.BaseGraphic.DeleteAnims();
						}
					}
					
					// GoingDown with no animation left, as after a gunner shot, just returns to
					// Static.
					if(TempMole.State == MoleState.GoingDown)
					{
						TempMole.State = MoleState.Static;
						TempMole.BaseGraphic.DeleteAnims();
					}
				}
			}
		}
		
		
		
		
		haveweclickedamole = false;
		bool parachuteclicked = false;
		bool weclick = true;

		m_MolesClicked.Clear();
		m_MolesClickedClickPosition.Clear();

		Vector2 clickposition = new Vector2(0.0f, 0.0f);

		m_MissedClicks.Clear();

		bool missedclick = true;
		
		for(int i=0; i<_maxcount; i++)
		{
			if(i == 0)
			{
				m_pMoles = m_pMolesDefender;
			}
			else
			{
				m_pMoles = m_pMolesAttacker;
			}
			
			// In battle mode the touches are checked once for each side, so one touch can hit
			// moles in both lists.
			for(int x=0; x<Game.m_pInstance.GameController.HowManyTouches(); x++)
			{
				Touch = Game.m_pInstance.GameController.TouchData(x);
				
				if(Touch.m_PrevState == Game_Controller._STATE.Down)
				{
					missedclick = true;
					haveweclickedamole = true;
					bool weclickthistouch = true;

					// Touches inside the battle centre strip, 368 to 667 scaled by screen width
					// over 1024, or in the bottom-left corner of other modes, 180 pixels wide and
					// 160 tall, are ignored. They also set weclick false, which waives the miss
					// penalty for the whole frame.
					float _screenratio = Screen.width/1024.0f;
					
					if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.BattleMode)
					{
						if(Touch.m_vPosition.x >= (368*_screenratio) && Touch.m_vPosition.x <= (667*_screenratio))
						{
							weclick = false;
							weclickthistouch = false;
						}
					}
					else
					{
						if(Touch.m_vPosition.y >= (Screen.height - 160) && Touch.m_vPosition.x <= (180))
						{
							weclick = false;
							weclickthistouch = false;
						}
					}
					
					foreach(MoleData TempMole in m_pMoles)
					{
						if(TempMole.AllowedToBeClicked == true && weclickthistouch == true)
						{
							if(TempMole.MolePtr.Name.IndexOf("parachute", System.StringComparison.OrdinalIgnoreCase) == -1)
							{
								// Normal moles are hit through their hotspot rectangle built in
								// LoadLevel.
								if(TempMole.HotSpotCollision.Check(Touch.m_vPosition.x, Touch.m_vPosition.y, true) == true)
								{
									missedclick = false;

									clickposition = new Vector2(Touch.m_vPosition.x, Touch.m_vPosition.y);
	
									// Only rising, upright or returning moles count. A hit while
									// rising also adds the mole's points to SpeedScore unless it
									// carries a flag.
									if(TempMole.State == MoleState.Upright || TempMole.State == MoleState.GoingDown || TempMole.State == MoleState.GoingUp)
									{
										if(TempMole.State == MoleState.GoingUp && TempMole.DoWehaveWhiteFlag == false)
										{
											GameDetails.SpeedScore += TempMole.MolePtr.Points;
										}
										
										if(TempMole.MolePtr.Name.IndexOf("general", System.StringComparison.OrdinalIgnoreCase) != -1 && Game.m_pInstance.MainGame.GameType == _GAMETYPE.BattleMode)
										{
											if(TempMole.AreWeDefender == true)
											{
												TempMole.FaceGraphic.Load("Textures/moles/general_hit_sailor");
											}
											else
											{
												TempMole.FaceGraphic.Load(TempMole.MolePtr.Resource.FaceHit.Graphic);
											}
										}
										else
										{
											TempMole.FaceGraphic.Load(TempMole.MolePtr.Resource.FaceHit.Graphic);
										}
										
										// The final hit, with one point or less left before the
										// decrement below, moves an unflagged mole to Pressed and
										// may add a speed bonus.
										if(TempMole.HitPointsLeft <= 1 && TempMole.DoWehaveWhiteFlag == false)
										{
											TempMole.State = MoleState.Pressed;
											AddSpeedBonus(TempMole);
										}
										
										MoleGenericPtr = TempMole;
										m_MolesClicked.Add(MoleGenericPtr);
										m_MolesClickedClickPosition.Add(clickposition);

										// Each hit nudges the hat 15 scaled units: sideways in
										// battle mode, downward otherwise.
										Vector2 pos = MoleGenericPtr.HatGraphic.Position;

										if(GameType == _GAMETYPE.BattleMode)
										{
											if(MoleGenericPtr.AreWeDefender == true)
											{
												pos.x += 15.0f * MoleGenericPtr.BaseGraphic.Scale;
											}
											else
											{
												pos.x -= 15.0f * MoleGenericPtr.BaseGraphic.Scale;
											}
										}
										else
										{

											pos.y += 15.0f * MoleGenericPtr.BaseGraphic.Scale;
										}

										MoleGenericPtr.HatGraphic.Position = pos;
									}

									// Tapping a general during his hat throw starts a frenzy: the
									// wave is initialised, every mole is pulled down, and the
									// frenzy graphic appears at the fixed screen point for his
									// hole.
									if(TempMole.State == MoleState.ThrowingHat && RunningWaveBonus == false && TempMole != null)
									{
										PlaySound("audio/Powerup3", 1.0f);
										RunningWaveBonus = true;
										InitialiseWave();
										
										ForceMolesOff(true);
										Vector2 _temp = new Vector2(0.0f, 0.0f);
										
										if(TempMole.ID == 0)
										{
											_temp.x = 178.0f;
											_temp.y = 638.0f;
										}

										if(TempMole.ID == 1)
										{
											_temp.x = 511.0f;
											_temp.y = 634.0f;
										}
										
										if(TempMole.ID == 2)
										{
											_temp.x = 856.0f;
											_temp.y = 636.0f;
										}

										if(TempMole.ID == 3)
										{
											_temp.x = 358.0f;
											_temp.y = 489.0f;
										}

										if(TempMole.ID == 4)
										{
											_temp.x = 671.0f;
											_temp.y = 492.0f;
										}

										if(TempMole.ID == 5)
										{
											_temp.x = 229.0f;
											_temp.y = 393.0f;
										}

										if(TempMole.ID == 6)
										{
											_temp.x = 514.0f;
											_temp.y = 390.0f;
										}
										
										if(TempMole.ID == 7)
										{
											_temp.x = 806.0f;
											_temp.y = 380.0f;
										}
										
										InitBonusOverlay(TempMole, _temp, "hud/fingerfrenzy.png", 2);
									}
								}
							}
							else // PARACHUTE MOLE
							{
								// Touch y is flipped to measure from the bottom of the screen for
								// the parachute's area test.
								Vector2 _position = new Vector2(Touch.m_vPosition.x, Screen.height - Touch.m_vPosition.y);
								
								if(TempMole.BaseGraphic.PointWithinArea(_position) == true)
								{
									missedclick = false;

									Baseitem.TransformItem _view = TempMole.BaseGraphic.GetAnimType(enums._TRANSFORM.Position);
									
									// A parachute counts only during the first 3000 ms of its
									// descent and within 80 scaled units of its centre.
									if(_view.m_Transform.TimeThroughAnim <= 3000.0f)
									{
										Vector2 _tempcenter = TempMole.BaseGraphic.CenterPoint();
										float _dist = (_position - _tempcenter).magnitude;
										
										if(_dist <= 80.0f * TempMole.BaseGraphic.Scale)
										{
											m_pParachuteData.CalculateBonus(TempMole);
											parachuteclicked = true;
											MoleGenericPtr = TempMole;
											
											// The parachute's score popup is shown here with -999,
											// so the scoring pass below skips AddScore for this
											// frame.
											Game.m_pInstance.MainGame.MoleScores.AddScore(TempMole, -999, MoleGenericPtr.BaseGraphic.Position, MoleGenericPtr.BaseGraphic.Scale);

											m_MolesClickedClickPosition.Add(_position);

											m_MolesClicked.Add(MoleGenericPtr);
										}
									}
								}
							}
						}
					}
					
					// Each touch that hits nothing is kept once, on the last side's pass, so a
					// finger mark can be drawn for it. They are drawn only when no mole at all was
					// hit this frame.
					if(missedclick == true && i == _maxcount - 1)
					{
						m_MissedClicks.Add(new Vector2(Touch.m_vPosition.x, Touch.m_vPosition.y));
					}
				}	
			}
		}
		
		// haveweclickedamole means at least one touch came in this frame; MoleGenericPtr means a
		// mole was hit. When any mole is hit, missed touches in the same frame go unpenalised.
		if(haveweclickedamole == true)
		{
			if(MoleGenericPtr != null)
			{
				int _count = 0;

				foreach(MoleData genericptr in m_MolesClicked)
				{
					bool _addscore = true;

					// Decremented before the hit sound so HitMoleSound sees the points left after
					// this hit.
					genericptr.HitPointsLeft--;
					
					if(genericptr.MolePtr.Name.IndexOf("bullybeef", System.StringComparison.OrdinalIgnoreCase) == -1)
					{
						// A flagged mole ends on its first hit, whatever its hit points, and plays
						// a flag voice line.
						if(genericptr.DoWehaveWhiteFlag == true)
						{
							WhiteFlagsHits++;
							
							genericptr.HitPointsLeft = 0;
							HitMoleSound(genericptr.MolePtr, genericptr, true);
						}
						else
						{
							HitMoleSound(genericptr.MolePtr, genericptr, false);

							// Unflagged hits in battle and network modes are reported to the
							// battle-mode details.
							if(GameType == _GAMETYPE.BattleMode || GameType == _GAMETYPE.MultiPlayerNetwork)
							{
								GameDetails.BattleMode.WeHaveHitSomething(genericptr);
							}
						}
					}
					else
					{
						// Bullybeef shows its bonus graphic at the fixed screen point for its
						// hole, hides the base and shows the split halves; _addscore false gives
						// it the split animation and BonusScore instead of a score popup.
						Vector2 _clickposition = new Vector2(0.0f, 0.0f);
						if(genericptr.ID == 0)
						{
							_clickposition.x = 178.0f;
							_clickposition.y = 648.0f;
						}
						
						if(genericptr.ID == 1)
						{
							_clickposition.x = 511.0f;
							_clickposition.y = 644.0f;
						}
						
						if(genericptr.ID == 2)
						{
							_clickposition.x = 856.0f;
							_clickposition.y = 646.0f;
						}

						if(genericptr.ID == 3)
						{
							_clickposition.x = 358.0f;
							_clickposition.y = 499.0f;
						}
						
						if(genericptr.ID == 4)
						{
							_clickposition.x = 671.0f;
							_clickposition.y = 502.0f;
						}
						
						if(genericptr.ID == 5)
						{
							_clickposition.x = 229.0f;
							_clickposition.y = 403.0f;
						}
						
						if(genericptr.ID == 6)
						{
							_clickposition.x = 514.0f;
							_clickposition.y = 400.0f;
						}
						
						if(genericptr.ID == 7)
						{
							_clickposition.x = 806.0f;
							_clickposition.y = 390.0f;
						}
						
						
						InitBonusOverlay(genericptr, _clickposition, "hud/bonus.png", 1);
						
						if(genericptr.MolePtr.Name.IndexOf("bullybeef", System.StringComparison.OrdinalIgnoreCase) != -1)
						{
							genericptr.BonusOverlay.Visible = true;
							genericptr.BaseGraphic.Visible = false;
							
							genericptr.SplitLeft.Visible = true;
							genericptr.SplitRight.Visible = true;
							
							_addscore = false;
						}
						
						HitMoleSound(genericptr.MolePtr, genericptr, false);
					}
					
					// Finished moles stop being clickable and lose their stars.
					if(genericptr.HitPointsLeft <= 0)
					{
						genericptr.AllowedToBeClicked = false;
						genericptr.StarsOverlay.Visible = false;
						
						int _score = genericptr.MolePtr.Points;
						
						// A flagged hit takes the points away instead. Example: a 10-point mole
						// with a flag lowers Score by 10, shows -10, and leaves a finger mark at
						// the click position.
						if(genericptr.DoWehaveWhiteFlag == false)
						{
							m_pGameDetails.Score += genericptr.MolePtr.Points;
							_score = genericptr.MolePtr.Points;
							
						}
						else
						{
							GameDetails.AddFingerClick(m_MolesClickedClickPosition[_count], false);
							m_pGameDetails.Score -= genericptr.MolePtr.Points;
							_score = -(genericptr.MolePtr.Points);
						}
						
						// During a frenzy hits change neither the level time nor MolesClicked.
						if(RunningWaveBonus == false)
						{
							m_pGameDetails.ModifyTime(genericptr.MolePtr.HitTime);
							m_pGameDetails.MolesClicked++;
						}
						
						genericptr.BaseGraphic.DeleteAnims();
						genericptr.SplitLeft.DeleteAnims();
						genericptr.SplitRight.DeleteAnims();
						
						Vector3 _temp = (Vector3)genericptr.BaseGraphic.m_TransformOffset;

						// Drop-away over 500 ms that deletes itself. Gunners return y to 0 with x
						// at 0; other moles return y in upright modes and x in battle mode.
						if(_addscore == true)
						{
							if(genericptr.MolePtr.Name.IndexOf("gunner", System.StringComparison.OrdinalIgnoreCase) != -1 || genericptr.MolePtr.Name.IndexOf("gunnerheavy", System.StringComparison.OrdinalIgnoreCase) != -1)
							{
								Graph.CLinear _temp2 = new Graph.CLinear();
								_temp2.Add(new Vector4(0.0f, _temp.y, 0.0f, 0.0f),0.0f);
								_temp2.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f), 500.0f);
								_temp2.DeleteWhenFinished = true;
								_temp2.Loopable = false;
								genericptr.BaseGraphic.Add(enums._TRANSFORM.Position, _temp2);
							}
							else
							{
								Graph.CLinear _temp2 = new Graph.CLinear();
								if(Game.m_pInstance.MainGame.GameType == _GAMETYPE.SinglePlayer || Game.m_pInstance.MainGame.GameType == _GAMETYPE.MultiPlayerNetwork)
								{
									_temp2.Add(new Vector4(_temp.x, _temp.y, 0.0f, 0.0f),0.0f);
									_temp2.Add(new Vector4(_temp.x, 0.0f, 0.0f, 0.0f), 500.0f);
								}
								else
								{
									_temp2.Add(new Vector4(_temp.x, _temp.y, 0.0f, 0.0f),0.0f);
									_temp2.Add(new Vector4(0.0f, _temp.y, 0.0f, 0.0f), 500.0f);
								}
							
								_temp2.DeleteWhenFinished = true;
								_temp2.Loopable = false;
								genericptr.BaseGraphic.Add(enums._TRANSFORM.Position, _temp2);
							}
						}
						else
						{
							// Bullybeef split: the base sinks over one second; the right half hops
							// 100 units in 125 ms, drops back and turns 150 degrees from the
							// base's facing; the left half moves 150 units on y over 400 ms.
							float _howlong = 1000.0f;
							Graph.CLinear _temp2 = new Graph.CLinear();
							_temp2.Add(new Vector4(_temp.x, _temp.y, 0.0f, 0.0f),0.0f);
							_temp2.Add(new Vector4(_temp.x, 0.0f, 0.0f, 0.0f), _howlong);
							_temp2.DeleteWhenFinished = true;
							_temp2.Loopable = false;
							genericptr.BaseGraphic.Add(enums._TRANSFORM.Position, _temp2);

							Graph.CLinear _temp3 = new Graph.CLinear();
							_temp3.Add(new Vector4(_temp.x, 0.0f, 0.0f, 0.0f), 0.0f);
							_temp3.Add(new Vector4(_temp.x, -100.0f, 0.0f, 0.0f), 125.0f);
							_temp3.Add(new Vector4(_temp.x, 0.0f, 0.0f, 0.0f), _howlong);
							_temp3.DeleteWhenFinished = false;
							_temp3.Loopable = false;
							genericptr.SplitRight.Add(enums._TRANSFORM.Position, _temp3);

							Graph.CLinear _temp4 = new Graph.CLinear();
							_temp4.Add(new Vector4(genericptr.BaseGraphic.m_RotationOffset, 0.0f, 0.0f, 0.0f), 0.0f);
							_temp4.Add(new Vector4(genericptr.BaseGraphic.m_RotationOffset - 150.0f, 0.0f, 0.0f, 0.0f), _howlong);
							_temp4.DeleteWhenFinished = false;
							_temp4.Loopable = false;
							genericptr.SplitRight.Add(enums._TRANSFORM.Rotation, _temp4);

							Graph.CLinear _temp5 = new Graph.CLinear();
							_temp5.Add(new Vector4(0.0f, 0.0f, 0.0f, 0.0f), 0.0f);
							_temp5.Add(new Vector4(0.0f, 150.0f, 0.0f, 0.0f), 400.0f);
							_temp5.DeleteWhenFinished = false;
							_temp5.Loopable = false;
							genericptr.SplitLeft.Add(enums._TRANSFORM.Position, _temp5);
							
						

						}
						
						// Zeroing the side's timer makes Process spawn the next group on the
						// following frame.
						if(genericptr.AreWeDefender == true)
						{
							m_pGameDetails.TimerTillNextMole = 0.0f;
						}
						else
						{
							m_pGameDetails.TimerTillNextMoleAttacker = 0.0f;
						}
						
						if(parachuteclicked == false)
						{
							if(genericptr.MolePtr.Name.IndexOf("bullybeef", System.StringComparison.OrdinalIgnoreCase) == -1)
							{
								Game.m_pInstance.MainGame.MoleScores.AddScore(genericptr, _score, genericptr.BaseGraphic.Position, genericptr.BaseGraphic.Scale);
								
								// Medic hits score as normal but also leave a finger mark and
								// count toward MedicsHit.
								if(genericptr.MolePtr.Name.IndexOf("medic", System.StringComparison.OrdinalIgnoreCase) != -1)
								{
									GameDetails.AddFingerClick(m_MolesClickedClickPosition[_count], false);
									Game.m_pInstance.MainGame.MedicsHit++;
								}
							}
							else
							{
								// Bullybeef points go to BonusScore rather than Score.
								Game.m_pInstance.MainGame.GameDetails.BonusScore += genericptr.MolePtr.Points;
							}
						}
						else
						{
							if(genericptr.AreWeDefender == true)
							{
								m_pGameDetails.TimerTillNextMole = 0.0f;
							}
							else
							{
								m_pGameDetails.TimerTillNextMoleAttacker = 0.0f;
							}
						}
					}
					else
					{
						// A mole with points left shows stars and stays clickable.
						genericptr.StarsOverlay.Visible = true;
					}

					_count++;
				}
			}
			else
			{
				// A touch that hit nothing is penalised only outside a frenzy and when no touch
				// this frame fell in an exclusion zone. Single player loses 5 points and 0.25 of
				// time and counts a miss, with misses capped at LevelMoleCount; every mode shows
				// finger marks and the ricochet.
				if(RunningWaveBonus == false && weclick == true)
				{
					if((int) Game.m_pInstance.MainGame.GameType == (int)_GAMETYPE.SinglePlayer)
					{
						m_pGameDetails.Score -= 5;
						m_pGameDetails.MolesMissed++;
						m_pGameDetails.ModifyTime(-0.25f);
						
						if(m_pGameDetails.MolesMissed >= m_pGameDetails.LevelMoleCount)
						{
							m_pGameDetails.MolesMissed = m_pGameDetails.LevelMoleCount;
						}
					}

					for(int i=0; i<m_MissedClicks.Count; i++)
					{
						GameDetails.AddFingerClick(m_MissedClicks[i], false);
					}

					HitSand();
				}
			}
		}
	}
	
	/// <summary>
	/// Adds a speed bonus when the mole is on key 1 of its position animation: the points times the
	/// key's m_Percentage, rounded up. Example: 10 points and 0.35 give 4.
	/// </summary>
	private void AddSpeedBonus(MoleData _mole)
	{
		if(_mole != null)
		{
			Baseitem.TransformItem _temp = _mole.BaseGraphic.GetAnimType(enums._TRANSFORM.Position);
			
			if(_temp != null)
			{
				Graph.CLinear _templinear = _temp.m_Transform;
				
				if(_templinear != null)
				{
					if(_templinear.KeyDataPtr.m_iID == 1)
					{
						GameDetails.SpeedScore += Mathf.CeilToInt((float)_mole.MolePtr.Points * _templinear.KeyDataPtr.m_Percentage);
					}
				}
			}
		}	
	}

	/// <summary>
	/// Called when a mole leaves unhit. Only single player is affected: a normal unflagged mole
	/// counts a miss and adds its MissedTime to the clock, misses capped at LevelMoleCount, while a
	/// medic leaving unhit counts toward WhiteFlagsHits. Bullybeef and flagged moles cost nothing.
	/// The mole always ends Static.
	/// </summary>
	private void DeductTime(MoleData _mole)
	{
		if((int)Game.m_pInstance.MainGame.GameType == (int)_GAMETYPE.SinglePlayer)
		{
			if(_mole.MolePtr.Name.IndexOf("medic", System.StringComparison.OrdinalIgnoreCase) == -1)
			{
				if(_mole.MolePtr.Name.IndexOf("bullybeef", System.StringComparison.OrdinalIgnoreCase) == -1)
				{
					if(_mole.DoWehaveWhiteFlag == false)
					{
						m_pGameDetails.MolesMissed++;
						m_pGameDetails.ModifyTime(_mole.MolePtr.MissedTime);
						
						if(m_pGameDetails.MolesMissed >= m_pGameDetails.LevelMoleCount)
						{
							m_pGameDetails.MolesMissed = m_pGameDetails.LevelMoleCount;
						}
					}
				}
			}
			else	// Medic
			{
				Game.m_pInstance.MainGame.WhiteFlagsHits++;
			}
		}

		_mole.State = MoleState.Static;
	}

	/// <summary>
	/// Starts a frenzy: round count from the level's FrenzyWaves, counters cleared, and a random
	/// hole order chosen from 0 or 1, since the int Random.Range excludes its upper bound.
	/// </summary>
	public void InitialiseWave()
	{
		int _id = Game.m_pInstance.MainGame.GameDetails.Level;
		Game_Data.LevelData _leveldata = Game.m_pInstance.MainGame.GameDetails.GameData.LevelDataID(_id);
		
		m_MaxWaveCount = _leveldata.Timings.FrenzyWaves;
		
		m_MoleWaveCount = 0;
		m_WaveMoleTimer = 0.0f;
		m_MoleWaveID = Random.Range(0,2);
		m_DisableWave = false;
		m_WaveCount = 0;
		
		// Text animations
		m_sprFrenzyStart.Load("hud/fingerfrenzy.png", new Vector2(512.0f, 386.0f), enums._ORIGIN.Center);
		// The banner is reloaded invisible at (512, 386) before its animations are added.
		m_sprFrenzyStart.Alpha = 0.0f;
		
		CreateWaveTextAnim();
		
		// Pause wave bar
		Game.m_pInstance.MainGame.GameDetails.LevelBar.Pause = true;
	
		// The level bar pauses, hats are turned off for generals, and the frenzy waits for the
		// banner to finish before spawning.
		m_WaveState = _WaveState.StartText;
		
		Game.m_pInstance.MainGame.GameDetails.GeneralHatPercentage = 0.0f;
		
		PlaySound("Audio/voice/tenhut01", 0.9f);
	}

	/// <summary>
	/// Gives the banner two self-deleting animations of 1500 ms, a fade and a growth from half to
	/// full scale, and speeds the music to 1.4 at volume 0.8. CheckForStartTextEnd waits for both
	/// to finish.
	/// </summary>
	private void CreateWaveTextAnim()
	{
		m_sprFrenzyStart.DeleteAnims();

		Graph.CLinear _temp = new Graph.CLinear();
		_temp.Add(new Vector4(0.0f, 0.0f,0.0f,0.0f), 0.0f);
		_temp.Add(new Vector4(0.0f, 0.0f,0.0f,0.0f), 500.0f);
		_temp.Add(new Vector4(0.0f, 0.0f,0.0f,0.0f), 1500.0f);
		_temp.DeleteWhenFinished = true;
		_temp.Loopable = false;

		m_sprFrenzyStart.Add(enums._TRANSFORM.Fade, _temp);

		Graph.CLinear _temp2 = new Graph.CLinear();
		_temp2.Add(new Vector4(0.5f, 0.0f,0.0f,0.0f), 0.0f);
		_temp2.Add(new Vector4(1.0f, 0.0f,0.0f,0.0f), 1500.0f);

		_temp2.DeleteWhenFinished = true;
		_temp2.Loopable = false;

		m_sprFrenzyStart.Add(enums._TRANSFORM.Scale, _temp2);


		// EndWaveTextAnim restores pitch 1.0 and volume 0.5, the values StartNewGame set.
		Game.m_pInstance.MainGame.MusicSpeed(0, 1.4f);
		Game.m_pInstance.MainGame.MusicVolume(0, 0.8f);
	}

	/// <summary>
	/// Plays the closing voice and gives the banner a 1500 ms growth animation; CheckForEndTextEnd
	/// waits for it.
	/// </summary>
	private void EndWaveTextAnim()
	{
		PlaySound("Audio/voice/asWere01", 0.9f);
		
		m_sprFrenzyStart.DeleteAnims();
		
		Graph.CLinear _temp2 = new Graph.CLinear();
		_temp2.Add(new Vector4(0.5f, 0.0f,0.0f,0.0f), 0.0f);
		_temp2.Add(new Vector4(1.0f, 0.0f,0.0f,0.0f), 1500.0f);
		
		_temp2.DeleteWhenFinished = true;
		_temp2.Loopable = false;
		
		m_sprFrenzyStart.Add(enums._TRANSFORM.Scale, _temp2);

		Game.m_pInstance.MainGame.MusicSpeed(0, 1.0f);
		Game.m_pInstance.MainGame.MusicVolume(0, 0.5f);
	}

	/// <summary>
	/// Process calls this each frame while RunningWaveBonus is true, before ProcessMoles.
	/// </summary>
	public void ProcessWave()
	{
		switch(m_WaveState)
		{
			case _WaveState.StartText:
				CheckForStartTextEnd();
				break;
				
			case _WaveState.RunningWave:
				ProcessRunningWave();
				break;
				
			case _WaveState.EndText:
				CheckForEndTextEnd();
				break;
		}
	}

	public void RenderWave()
	{
		m_sprFrenzyStart.Render(true);
	}

	// NON UPDATE CALLS
	private void CheckForStartTextEnd()
	{
		// The wave starts once the banner's self-deleting animations are all gone.
		if(m_sprFrenzyStart.AnimCount == 0)
		{
			m_WaveState = _WaveState.RunningWave;
		}
	}

	/// <summary>
	/// Clearing RunningWaveBonus here lets Process resume timed spawning on the next frame.
	/// </summary>
	private void CheckForEndTextEnd()
	{
		if(m_sprFrenzyStart.AnimCount == 0)
		{
			m_WaveState = _WaveState.None;

			RunningWaveBonus = false;
			
			// UnPause wave bar
			Game.m_pInstance.MainGame.GameDetails.LevelBar.Pause = false;
		}
	}

	// UPDATE CALLS
	private void ProcessRunningWave()
	{
		// Spawns one wave mole each time the timer runs out. m_pMoles is whichever list the last
		// loop left it pointing at.
		m_WaveMoleTimer -= Game.m_pInstance.FrameTick;
		
		if(m_WaveMoleTimer <= 0.0f)
		{
			m_WaveMoleTimer = m_TimeBetweenMole;
			CreateMoleInWave();
		}
		
		// Checked straight after the spawn, so the eighth spawn disables the wave before a ninth
		// index could be read.
		if(m_MoleWaveCount >= 8)
		{
			 m_MoleWaveCount = 8;
			 m_DisableWave = true;
		}
		
		// A round is over when eight holes in the current list are Static again, that is, every
		// wave mole has come and gone.
		int _mc = 0;
		foreach(MoleData TempMole in m_pMoles)
		{
			if(TempMole.State == MoleState.Static)
			{
				_mc++;
			}
		}
		
		if(_mc >= 8)
		{
			m_WaveCount++;
			
			// Example: with FrenzyWaves 2, the first full clear starts a new round and the second
			// shows the closing banner.
			if(m_WaveCount >= m_MaxWaveCount)
			{
				m_sprFrenzyStart.Load("hud/fingerfrenzy.png", new Vector2(512.0f, 386.0f), enums._ORIGIN.Center);
				m_sprFrenzyStart.Alpha = 0.0f;
				
				EndWaveTextAnim();
				
				m_WaveState = _WaveState.EndText;
			}
			else
			{
				// A new round starts at index 0 of the same hole order and spawns its first mole
				// at once.
				m_DisableWave = false;
				m_MoleWaveCount = 0;
				CreateMoleInWave();
			}
		}
	}
	
	/// <summary>
	/// Spawns the next wave mole in its set hole with type 1, marked as a bonus mole so it does not
	/// count toward LevelMoleCount and is not sent down early. Only the branch chosen by
	/// m_MoleWaveID runs, and it does nothing while m_DisableWave is set.
	/// </summary>
	private void CreateMoleInWave()
	{
		switch(m_MoleWaveID)
		{
		case 0:
			if(m_DisableWave == false)
			{
				CreateMole(m_Wave1[m_MoleWaveCount], 1, true);
				m_MoleWaveCount++;
			}
			break;
		case 1:
			if(m_DisableWave == false)
			{
				CreateMole(m_Wave2[m_MoleWaveCount], 1, true);
				m_MoleWaveCount++;
			}
			break;
		case 2:
			if(m_DisableWave == false)
			{
				CreateMole(m_Wave3[m_MoleWaveCount], 1, true);
				m_MoleWaveCount++;
			}
			break;
		}
	}
};
