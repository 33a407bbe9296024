/*
 * Runs the end-of-level summary screen for both single-player and battle games. Initialise is
 * called once: it loads the fixed sprites, the fonts and the slider area, builds a table that maps
 * levels to mole entries, and attaches the looping glow fades. Start runs each time the screen
 * opens. It reads the main game's counters, works out the accuracy bonus, and picks the title,
 * plate, rank, mole and overlay images. It also rebuilds the Play and Quit hotspots. Render runs
 * every frame and hands off to the single-player or battle path; these draw, count ClickTimer
 * down, animate the score and turn taps into main-game state changes. ClickTimer, m_StartScore and
 * the bonus fields are the state Start leaves for the render paths, so Start must run before
 * Render each time the screen is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

public class Game_Summary
{
	// Variables
	private float								m_ClickTimer;
	/// <summary>
	/// Score as it stood when Start ran. The single-player render adds the animated bonuses to this
	/// base every frame, so the total is recomputed each frame rather than built up across frames.
	/// </summary>
	private int									m_StartScore;
	/// <summary>
	/// Equals 200 minus 10 for each miss, with a floor of 0; for example, 4 misses give 160, and 20
	/// or more give 0.
	/// </summary>
	private int									m_AccuracyBonus;
	/// <summary>
	/// Copy of GameDetails.BonusScore taken in Start, counted up into the score by the
	/// single-player render.
	/// </summary>
	private int									m_BullyBonus;
	/// <summary>
	/// Keeps the battle victory sound from replaying every frame once the match-end banners show;
	/// Start clears it.
	/// </summary>
	private bool								m_PlayedVictorySound;
	// List - Source
	private List<FingerSummary>					m_SummaryData = new List<FingerSummary>();
	private Sprite								m_sprDarkGrey = new Sprite();
	private Sprite								m_Background = new Sprite();
	private Sprite								m_Plate = new Sprite();
	private Sprite								m_Title = new Sprite();
	private Sprite								m_Text = new Sprite();
	private Sprite								m_Rank = new Sprite();
	private Sprite								m_Overlay = new Sprite();
	private Sprite								m_HitOverlay = new Sprite();
	private Sprite								m_PointsOverlay = new Sprite();
	private Sprite								m_DoorTape = new Sprite();
	private Sprite								m_sprFingerBody = new Sprite();
	private Sprite								m_sprFingerHat = new Sprite();
	private Sprite								m_sprFingerFace = new Sprite();
	private Sprite								m_sprFingerOverlay = new Sprite();
	private Sprite								m_sprUnlockGlow = new Sprite();
	private Sprite								m_sprPortalGlow = new Sprite();
	private Sprite								m_Door = new Sprite();
	/// <summary>
	/// Set in Start from GameData.MoleList and indexed by FingerSummary.m_ID, so every m_ID in the
	/// summary table must be a valid index into it.
	/// </summary>
	public List<Game_Data.Mole>					m_MoleList = new List<Game_Data.Mole>();
	private LargeBitmapFont						m_Accuracy = new LargeBitmapFont();
	private LargeBitmapFont						m_Hit = new LargeBitmapFont();
	private LargeBitmapFont						m_Misses = new LargeBitmapFont();
	private LargeBitmapFont						m_SpeedBonus = new LargeBitmapFont();
	private LargeBitmapFont						m_BonusPoints = new LargeBitmapFont();
	private HotSpot								m_hspQuit = new HotSpot();
	private HotSpot								m_hspPlay = new HotSpot();
	private HotSpot								m_hspSliderArea = new HotSpot();
	/// <summary>
	/// False when the level ended with a lost life. It decides whether Play leaves for the same
	/// level or the next one.
	/// </summary>
	private bool								m_Increaselevel = true;
	/// <summary>
	/// A value of -1 means no rank yet. ModifyRankIconViaScore plays the rank pop only when
	/// m_RankID differs from this, then copies it here.
	/// </summary>
	private int									m_PreviousRankID = -1;
	private int									m_RankID = -1;
	/// <summary>
	/// Gates the single-player Quit tap; Start sets it from its _firstlevelplayed argument.
	/// </summary>
	private bool								m_ShowQuit = true;
	// BattleMode
	private Sprite								m_sprSliderBar = new Sprite();
	private Sprite								m_sprRoundText = new Sprite();
	private Sprite								m_sprPlayBtn = new Sprite();
	private Sprite								m_sprQuitBtn = new Sprite();
	private Sprite								m_sprSliderButton = new Sprite();
	private Sprite								m_sprDefenderWinLose = new Sprite();
	private Sprite								m_sprAttackerWinLose = new Sprite();


	///////////////////////////////////
	// Functions - Public
	///////////////////////////////////
	public Game_Summary()
	{

	}


	///////////////////////////////////
	// Accessors
	///////////////////////////////////
	public float ClickTimer
	{
		get { return m_ClickTimer; }
		set { m_ClickTimer = value; }
	}

	public LargeBitmapFont	FontAccuracy
	{
		get { return m_Accuracy; }
	}
	public LargeBitmapFont	FontHit
	{
		get { return m_Hit; }
	}
	public LargeBitmapFont	FontMisses
	{
		get { return m_Misses; }
	}
	public LargeBitmapFont SpeedBonus
	{
		get { return m_SpeedBonus; }
	}
	public LargeBitmapFont BonusPoints
	{
		get { return m_BonusPoints; }
	}

	/// <summary>
	/// Start replaces both hotspots with new objects each time, so a reference taken from these
	/// getters before Start goes stale.
	/// </summary>
	public HotSpot QuitCollision
	{
		get { return m_hspQuit; }
		set { m_hspQuit = value; }
	}
	public HotSpot PlayCollision
	{
		get { return m_hspPlay; }
		set { m_hspPlay = value; }
	}

	/// <summary>
	/// Filled once in Initialise and never rebuilt. The battle render moves the slider knob only
	/// for swipes inside it.
	/// </summary>
	public HotSpot SliderArea
	{
		get { return m_hspSliderArea; }
		set { m_hspSliderArea = value; }
	}


	///////////////////////////////////
	// Functions - Public
	///////////////////////////////////
	public void Initialise()
	{
		// Dark overlay drawn first in each single-player frame. Size is set after Load and then
		// scaled by 1.1 around the centre.
		m_sprDarkGrey.Load("Textures/darkgreyalpha", new Vector2(512, 386), enums._ORIGIN.Center);
		m_sprDarkGrey.Size = new Vector2(1024, 768);
		m_sprDarkGrey.Scale = 1.1f;

		// Starting images for background, plate, title, caption and rank. Start,
		// SetCorrectMoleData and ModifyRankIconViaScore reload most of these for each result.
		m_Background.Load("summary/summary.png", new Vector2 (512, 386), enums._ORIGIN.Center);
		m_Plate.Load("summary/nextlevel.png", new Vector2(650, 582), enums._ORIGIN.Center);
		m_Title.Load("summary/perfect.png", new Vector2(502, 162), enums._ORIGIN.Center);
		m_Text.Load("summary/softtop_text.png", new Vector2(256, 543), enums._ORIGIN.Center);
		m_Rank.Load("summary/lancecorporal.png", new Vector2(488, 290), enums._ORIGIN.Center);

		// Load Graphics
		m_Door.Load("summary/lockeddoor.png", new Vector2(255, 640), enums._ORIGIN.BottomCenter);
		m_DoorTape.Load("summary/doortape.png", new Vector2(255, 640), enums._ORIGIN.BottomCenter);
		// The tape starts invisible. SetCorrectMoleData raises it to 0.5 alpha only for door
		// entries at level 20 or above.
		m_DoorTape.Alpha = 0.0f;
		// Door Lock
		m_sprUnlockGlow.Load("Textures/door_lock_off", new Vector2(259, 456), enums._ORIGIN.Center);
		m_sprUnlockGlow.Alpha = 0.5f;
		// Door Portal Glow
		m_sprPortalGlow.Load("Textures/door_glow", new Vector2(260, 335), enums._ORIGIN.Center);
		// The portal glow starts at zero alpha; the looping fade attached below drives it from
		// then on.
		m_sprPortalGlow.Alpha = 0.0f;

		// Moles
		m_Overlay.Load("Textures/moles/base_whiteflag", new Vector2(242, 448), enums._ORIGIN.BottomCenter);
		// Scaled to 0.6 and tilted by 20. It is drawn only on level 0 with a nonzero score, or on
		// level 1 of a resumed game.
		m_Overlay.Scale = 0.6f;
		m_Overlay.m_RotationOffset = 20.0f;

		// Hits
		m_HitOverlay.Load("summary/hit1.png", new Vector2(258, 467), enums._ORIGIN.Center);
		// Initial images only. Start reloads both from the HitPoints and Points of the mole being
		// shown.
		m_PointsOverlay.Load("summary/plus5_summary.png", new Vector2(302, 467), enums._ORIGIN.Center);


		// Font
		m_Hit.InitialiseFromXml("Textures/font_largenumbers");
		// Only m_Hit loads the font data. The other four counters copy it with Reference below, so
		// this setup must come first; each then sets its own position and alignment.
		m_Hit.ScaleWidth = 0.8f;
		m_Hit.ScaleHeight = 0.8f;
		m_Hit.Padding = -11.0f;
		m_Hit.Alignment = LargeBitmapFont._Alignment.LEFT;
		m_Hit.Position = new Vector2(714, 263);

		// Counters are stacked at x 714, running down from hits to bonus points.
		m_Misses.Reference(m_Hit);
		m_Misses.Position = new Vector2(714, 319);
		m_Misses.Alignment = LargeBitmapFont._Alignment.LEFT;

		m_SpeedBonus.Reference(m_Hit);
		m_SpeedBonus.Position = new Vector2(714, 384);
		m_SpeedBonus.Alignment = LargeBitmapFont._Alignment.LEFT;

		m_Accuracy.Reference(m_Hit);
		m_Accuracy.Position = new Vector2(714, 440);
		m_Accuracy.Alignment = LargeBitmapFont._Alignment.LEFT;

		m_BonusPoints.Reference(m_Hit);
		m_BonusPoints.Position = new Vector2(714, 496);
		m_BonusPoints.Alignment = LargeBitmapFont._Alignment.LEFT;

		// Collision areas
		m_hspQuit.AddArea(new Rect(503, 549, 81, 63), false);
		// These fixed areas are dropped when Start creates new hotspots; for non-battle games
		// Start adds the same rectangles again.
		m_hspPlay.AddArea(new Rect(620, 549, 182, 63), false);

		// Setup the finger level data.
		BuildSummaryData();

		// Setup the unlock star to animate.
		Graph.CLinear starFade = new Graph.CLinear();
		// Looping pulse for the lock glow: alpha is 0.5 at time 0, 0 at 300 and back to 0.5 at
		// 600. SetCorrectMoleData removes this graph and re-adds an identical one for each door
		// entry below level 20.
		starFade.Add(new Vector4(0.5f, 0, 0, 0), 0.0);
		starFade.Add(new Vector4(0.0f, 0, 0, 0), 300.0);
		starFade.Add(new Vector4(0.5f, 0, 0, 0), 600.0);
		starFade.Loopable = true;
		starFade.DeleteWhenFinished = false;
		m_sprUnlockGlow.Add( enums._TRANSFORM.Fade, starFade );

		// Setup the new level earned portal glow
		Graph.CLinear ptlGlow = new Graph.CLinear();
		// Looping portal glow: alpha is 0 at time 0, 0.5 at 500 and 0 at 1000.
		ptlGlow.Add(new Vector4(0.0f, 0, 0, 0), 0.0);
		ptlGlow.Add(new Vector4(0.5f, 0, 0, 0), 500.0);
		ptlGlow.Add(new Vector4(0.0f, 0, 0, 0), 1000.0);
		ptlGlow.Loopable = true;
		ptlGlow.DeleteWhenFinished = false;
		m_sprPortalGlow.Add(enums._TRANSFORM.Fade, ptlGlow);

		// Battle Mode
		Vector2 scrSize = Util.ScreenCenter();
		// Battle slider bar, 40 left of screen centre and rotated 270. IgnoreScalingCalc is set,
		// and its length is set to 315 times HeightDiv so it follows screen height.
		m_sprSliderBar.Load("battlemode/slideroverlay.png", new Vector2(scrSize.x - 40, 386 * Util.HeightDiv()), enums._ORIGIN.Center);
		m_sprSliderBar.m_RotationOffset = 270;
		m_sprSliderBar.IgnoreScalingCalc = true;
		Vector2 sizeBar = m_sprSliderBar.Size;
		sizeBar.x = 315.0f * Util.HeightDiv();
		m_sprSliderBar.Size = sizeBar;

		// The knob starts 10 left of centre and 130 times HeightDiv past the vertical centre. The
		// battle render moves only its y.
		m_sprSliderButton.Load("battlemode/sliderbar.png", new Vector2(scrSize.x - 10, scrSize.y + (130 * Util.HeightDiv())), enums._ORIGIN.Center);
		m_sprSliderButton.IgnoreScalingCalc = true;
		// Touch strip 54 wide and 300 times HeightDiv tall, centred vertically on the screen
		// centre. Start never recreates it, so it persists across summaries.
		SliderArea.AddArea(new Rect(scrSize.x - 38, scrSize.y - (150 * Util.HeightDiv()), 54, 300 * Util.HeightDiv()), true);
	}

	/// <summary>
	/// Called each time the summary opens. _lostlive chooses the lose-life result and keeps the
	/// level; _firstlevelplayed decides whether Quit responds.
	/// </summary>
	public void Start(bool _lostlive, bool _firstlevelplayed)
	{
		m_PlayedVictorySound = false;
		m_ShowQuit = _firstlevelplayed;

		// Fade out on scene completion
		Game.m_pInstance.MainGame.GameDetails.DarkGrey.Alpha = 0.5f;
		Game.m_pInstance.MainGame.GameDetails.LevelBar.AllowFlash = false;

		// Copy Moles from gameData - It's easier and cleaner for rendering.
		m_MoleList = Game.m_pInstance.GameData.MoleList;

		// Whether we've reached the next level.
		m_Increaselevel = !_lostlive;

		// Static variables
		ClickTimer = 2.0f;

		// Calc Accuracy
		int hits = Game.m_pInstance.MainGame.GameDetails.MolesClicked;
		int total = Game.m_pInstance.MainGame.GameDetails.LevelMoleCount;
		int misses = Game.m_pInstance.MainGame.GameDetails.MolesMissed;
		// Medic hits and white-flag hits are added to misses. They lower the accuracy bonus and
		// block the perfect title.
		misses = misses + Game.m_pInstance.MainGame.MedicsHit + Game.m_pInstance.MainGame.WhiteFlagsHits;
		int bonus = Game.m_pInstance.MainGame.GameDetails.BonusScore;
		int speed = Game.m_pInstance.MainGame.GameDetails.SpeedScore;
		int scre = Game.m_pInstance.MainGame.GameDetails.Score;
		int lives = Game.m_pInstance.MainGame.GameDetails.LivesDefender;

		// Captured before any bonus is applied; the render adds the animated bonuses on top of
		// this.
		m_StartScore = scre;

		// Clamps hits to total so the counter can never read more hits than moles, such as
		// 012/010.
		if(hits >= total)
		{
			hits = total;
		}

		// Calc Accuracy
		m_AccuracyBonus = 200 - (misses*10);
		// Example: 3 misses give 200 - 30 = 170, while 25 misses give -50, which is clamped to 0
		// here.
		if(m_AccuracyBonus <= 0)
		{
			m_AccuracyBonus = 0;
		}

		// Add bully bonus
		m_BullyBonus = Game.m_pInstance.MainGame.GameDetails.BonusScore;

		// Text
		m_Hit.Text(hits.ToString("000") + "/" + total.ToString("000"));
		// The "000" format pads to three digits (7 becomes 007); bonus points use four.
		m_Accuracy.Text(m_AccuracyBonus.ToString("000"));
		m_BonusPoints.Text(bonus.ToString("0000"));
		m_SpeedBonus.Text(speed.ToString("000"));
		m_Misses.Text (misses.ToString ("000"));

		// Select FingerdData
		SetCorrectMoleData();

		// Standard perfect result badge
		bool badgePerfect = true;
		// If any flags were hit perfect loses it's effect
		if(Game.m_pInstance.MainGame.WhiteFlagsHits > 0)
		{
			badgePerfect = false;
		}

		// Perfect needs every mole hit, no misses (which include medic and flag hits), no lost
		// life and a nonzero score. Blocks further down can still overwrite m_Title.
		if( hits == total && misses == 0 && !_lostlive && Game.m_pInstance.MainGame.GameDetails.Score != 0 && badgePerfect )
		{
			m_Title.Load("summary/perfect.png", new Vector2(502, 162), enums._ORIGIN.Center);
			if(Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.SinglePlayer)
			{
				Game.m_pInstance.MainGame.PlaySound("Audio/summary/perfect", 1.0f);
			}
		}

		// Other results are graded from the target bar. Without a lost life, val rescales how far
		// the bar sits above the level's required fraction into a share of the headroom left up to
		// 1.0.
		if(misses != 0 || !badgePerfect)
		{
			// Unless it's a lost life...
			if(!_lostlive)
			{
				// Get Level
				Game_Data.LevelData level = Game.m_pInstance.GameData.LevelDataID( Game.m_pInstance.MainGame.GameDetails.Level );

				// percentage required
				float percentage = 1.0f * (level.Timings.PercentageNeeded * 0.01f);
				float	barPerc = 	Game.m_pInstance.MainGame.GameDetails.TargetBar.Percentage(215.0f);
				// percentage org: "17.2 [ needed ] = .995 [barperc]"
				float lvlrng = 1.0f / (1.0f - percentage);		// For easy of calculation 17.2 = 1.0
				// Example with PercentageNeeded 80: percentage is 0.8 and lvlrng is 5. A bar of
				// 0.95 gives val 0.75 (outstanding), 0.85 gives 0.25 (job done), and 0.81 gives
				// 0.05 (plum lucky).
				float	val = (barPerc - percentage) * lvlrng;	// Normal val.
				// barPerc = 215/255 [84%]
				if(barPerc >= percentage)
				{
					// Outstanding
					if(val >= 0.50f)
					{
						m_Title.Load("summary/outstanding.png", new Vector2(502, 162), enums._ORIGIN.Center);
						if(Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.SinglePlayer)
						{
							Game.m_pInstance.MainGame.PlaySound("Audio/summary/outstanding", 1.0f);
						}
					}
					// Job done
					else if(val >= 0.10f)
					{
						m_Title.Load("summary/jobdone.png", new Vector2(502, 162), enums._ORIGIN.Center);
						if(Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.SinglePlayer)
						{
							Game.m_pInstance.MainGame.PlaySound("Audio/summary/jobdone", 1.0f);
						}
					}
					// Gone
					else
					{
						m_Title.Load("summary/plumlucky.png", new Vector2(502, 162), enums._ORIGIN.Center);
						if(Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.SinglePlayer)
						{
							Game.m_pInstance.MainGame.PlaySound("Audio/summary/plumLucky", 1.0f);
						}
					}
				}
				// Job done
				else
				{
					// A bar below the required fraction, without a lost life, still gets the
					// job-done title.
					m_Title.Load("summary/jobdone.png", new Vector2(502, 162), enums._ORIGIN.Center);
					if(Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.SinglePlayer)
					{
						Game.m_pInstance.MainGame.PlaySound("Audio/summary/jobDone", 1.0f);
					}
				}
			}
		}

		// Title and plate are settled by override order: the grading above, then lost life, then
		// zero lives (game over), then zero score or first level (get ready). Reordering these
		// blocks changes which image wins.
		if(_lostlive)
		{
			m_Title.Load("summary/losealive.png", new Vector2(502, 162), enums._ORIGIN.Center);
			m_Plate.Load("summary/playagain.png", new Vector2(650, 582), enums._ORIGIN.Center);

			// The lose-life voice plays only in single player and only while the defender still
			// has lives; at zero lives the game-over block below takes over.
			if(Game.m_pInstance.MainGame.GameDetails.LivesDefender > 0 && (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.SinglePlayer))
			{
				Game.m_pInstance.MainGame.PlaySound("Audio/summary/loseLife", 1.0f);
			}
		}
		else
		{
			m_Plate.Load("summary/nextlevel.png", new Vector2(650, 582), enums._ORIGIN.Center);
		}

		// lives was read at the top of Start, before anything here changed it.
		if(lives == 0)
		{
			m_Title.Load("summary/gameover.png", new Vector2(502, 162), enums._ORIGIN.Center);
			m_Plate.Load("summary/next.png", new Vector2(650, 582), enums._ORIGIN.Center);
		}

		// A zero score without a lost life, or the first-level flag, shows get ready. The play
		// plate is then placed at x 708 rather than 650.
		if(Game.m_pInstance.MainGame.GameDetails.Score == 0 && !_lostlive)
		{
			m_Title.Load("summary/getready.png", new Vector2(502, 162), enums._ORIGIN.Center);
			m_Plate.Load("summary/play.png", new Vector2(708, 582), enums._ORIGIN.Center);
		}
		if(Game.m_pInstance.MainGame.FirstLevelPlayed)
		{
			m_Title.Load("summary/getready.png", new Vector2(502, 162), enums._ORIGIN.Center);
			m_Plate.Load("summary/play.png", new Vector2(708, 582), enums._ORIGIN.Center);
		}

		// Rank is taken from the score before any bonus is counted in; the render calls this again
		// as the score climbs.
		ModifyRankIconViaScore();

		// Select HitOverlay and Points.
		int id = Game.m_pInstance.MainGame.GameDetails.Level;
		// Same id rule as SetCorrectMoleData: after a scored level the next level's entry is
		// shown, so Level 3 with a score becomes id 4.
		if(!Game.m_pInstance.MainGame.FirstLevelPlayed && Game.m_pInstance.MainGame.GameDetails.Score != 0)
		{
			id++;
		}

		// FindIDFromlevel returns the table entry for id, and its m_ID selects the mole whose hit
		// and point images are shown.
		FingerSummary findata = FindIDFromlevel(id);
		Game_Data.Mole	mole = m_MoleList[findata.m_ID];
		// One or two hit points pick the matching image; any other count, including 0, shows hit3.
		if(mole.HitPoints == 1)
		{
			m_HitOverlay.Load("summary/hit1.png", new Vector2(258, 467), enums._ORIGIN.Center);
		}
		else
		if(mole.HitPoints == 2)
		{
			m_HitOverlay.Load("summary/hit2.png", new Vector2(258, 467), enums._ORIGIN.Center);
		}
		else
		{
			m_HitOverlay.Load("summary/hit3.png", new Vector2(258, 467), enums._ORIGIN.Center);
		}

		int pts = mole.Points;

		// Only the listed values reload the points image. Any other Points value leaves whichever
		// image was loaded before.
		if(pts == 5)
		{
			m_PointsOverlay.Load("summary/plus5_summary.png");
		}
		if(pts == 10)
		{
			m_PointsOverlay.Load("summary/plus10_summary.png");
		}
		if(pts == 15)
		{
			m_PointsOverlay.Load("summary/plus15_summary.png");
		}
		if(pts == 20)
		{
			m_PointsOverlay.Load("summary/plus20_summary.png");
		}
		if(pts == 25)
		{
			m_PointsOverlay.Load("summary/plus25_summary.png");
		}
		if(pts == 50)
		{
			m_PointsOverlay.Load("summary/plus50_summary.png");
		}
		if(pts == 75)
		{
			m_PointsOverlay.Load("summary/plus75_summary.png");
		}
		if(pts == 100)
		{
			m_PointsOverlay.Load("summary/plus100_summary.png");
		}
		if(pts == -5)
		{
			m_PointsOverlay.Load("summary/negative5_summary.png");
		}
		if(pts == -10)
		{
			m_PointsOverlay.Load("summary/negative10_summary.png");
		}
		if(pts == -15)
		{
			m_PointsOverlay.Load("summary/negative15_summary.png");
		}
		if(pts == -20)
		{
			m_PointsOverlay.Load("summary/negative20_summary.png");
		}
		if(pts == -25)
		{
			m_PointsOverlay.Load("summary/negative25_summary.png");
		}
		if(pts == -50)
		{
			m_PointsOverlay.Load("summary/negative50_summary.png");
		}
		if(pts == -75)
		{
			m_PointsOverlay.Load("summary/negative75_summary.png");
		}
		if(pts == -100)
		{
			m_PointsOverlay.Load("summary/negative100_summary.png");
		}

		// Set Negative and asterix to normal item.
		if(id == 1 || id == 7)
		{
			// Levels 1 and 7 always use the negative hit image, and level 1 also shows the
			// random-points image, replacing what the value checks chose.
			m_HitOverlay.Load("summary/hit1negative.png", new Vector2(258, 467), enums._ORIGIN.Center);
			if( id == 1 )
			{
				m_PointsOverlay.Load ("summary/negative_randompoints_summary.png");
			}
		}
		if( id == 4 || id == 15 )
		{
			// Levels 4 and 15 force hit1 whatever the hit points are, and 15 shows the extra-life
			// image. SetCorrectMoleData also enlarges the body for these two levels.
			m_HitOverlay.Load ("summary/hit1.png", new Vector2(258, 467), enums._ORIGIN.Center);
			if(id == 15)
			{
				m_PointsOverlay.Load("summary/pluslife_summary.png");
			}
		}

		Game.m_pInstance.MainGame.GameDetails.GeneralHatPercentage++;

		// Each mode adds its own touch areas below, so those of the last summary are dropped.
		m_hspQuit = new HotSpot();
		m_hspPlay = new HotSpot();

		// Battle mode gets a random voice, round label, rotated Play and Quit buttons and their
		// touch areas; other modes get the fixed rectangles.
		if(Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
		{
			// Play summary cockney
			int round = Game.m_pInstance.MainGame.GameDetails.BattleMode.RoundCounter;
			if(round > 0)
			{
				// Random.Range with ints excludes the upper bound, so value is 0 to 99. 0–24 plays
				// job done, 25–49 outstanding, 50–75 that's all, and 76–99 plum lucky. Round 0
				// plays nothing.
				int value = UnityEngine.Random.Range(0, 100);
				if(value >=  0 && value < 25)
				{
					Game.m_pInstance.MainGame.PlaySound("Audio/summary/jobDone", 0.8f);
				}
				else if(value >= 25 && value < 50)
				{
					Game.m_pInstance.MainGame.PlaySound("Audio/summary/outstanding", 0.8f);
				}
				else if(value >= 50 && value <= 75)
				{
					Game.m_pInstance.MainGame.PlaySound("Audio/summary/thatAll01", 0.8f);
				}
				else if(value >= 75 && value <= 100)
				{
					Game.m_pInstance.MainGame.PlaySound("Audio/summary/plumLucky", 0.8f);
				}
			}

			// Render Round Sprites
			Vector2 sprxy = Util.ScreenCenter();
			// Round 0 shows the round1 image, and later rounds show their own number. While the
			// match is not over, the battle render reloads round + 1 every frame.
			if(round == 0)
			{
				m_sprRoundText.Load("battlemode/round" + (round +1).ToString() + ".png");
			}
			else
			{
				m_sprRoundText.Load("battlemode/round" + round.ToString() + ".png");
			}
			m_sprRoundText.m_RotationOffset = 270;
			m_sprRoundText.Origin = enums._ORIGIN.Center;
			m_sprRoundText.IgnoreScalingCalc = true;
			// Round label at 830 times WidthDiv across and half the screen height, rotated 270 to
			// face the top player.
			m_sprRoundText.Position = new Vector2(830.0f * Util.WidthDiv(), Screen.height/2);

			// Render Play btn
			m_sprPlayBtn.Load("summary/play.png");
			m_sprPlayBtn.m_RotationOffset = 270;
			m_sprPlayBtn.Origin = enums._ORIGIN.Center;
			m_sprPlayBtn.IgnoreScalingCalc = true;
			// Play button sits at offset (+124, -60) from screen centre and Quit at (+124, +112).
			// The touch areas below use matching centre offsets.
			m_sprPlayBtn.Position = new Vector2(sprxy.x + 124, sprxy.y - 60);

			int defWins = Game.m_pInstance.MainGame.GameDetails.BattleMode.DefenderRoundCount;
			int attWins = Game.m_pInstance.MainGame.GameDetails.BattleMode.AttackerRoundCount;
			// The match is over at five round wins for either side or when LivesOut is true. Play
			// then shows play-again, and tapping it resets the whole match.
			if(defWins >= 5 || attWins >= 5 || Game.m_pInstance.MainGame.GameDetails.BattleMode.LivesOut())
			{
				m_sprPlayBtn.Load("summary/playagain_small.png");
			}

			// Render Quit Btn
			m_sprQuitBtn.Load("summary/quit.png");
			m_sprQuitBtn.m_RotationOffset = 270;
			m_sprQuitBtn.Origin = enums._ORIGIN.Center;
			m_sprQuitBtn.IgnoreScalingCalc = true;
			m_sprQuitBtn.Position = new Vector2(sprxy.x + 124, sprxy.y + 112);

			// Clickable areas
			QuitCollision.AddArea(new Rect(sprxy.x + 100, sprxy.y + 83, 50, 67), true);
			PlayCollision.AddArea(new Rect(sprxy.x + 100, sprxy.y - 152, 58, 178), true);

			// Swipe is enabled so the slider knob can be dragged; both battle exits switch it off
			// again.
			Game.m_pInstance.GameController.AllowSwipe = true;
		}
		else
		{
			// The battle branch adds scaled, rotated areas instead of these fixed ones.
			m_hspQuit.AddArea(new Rect(503, 549, 81, 63), false);
			m_hspPlay.AddArea(new Rect(620, 549, 182, 63), false);
		}

		// Define Defender and Attacker Sprites
		m_sprAttackerWinLose.Load("battlemode/green_youwin.png", new Vector2(0, 0), enums._ORIGIN.Center);
		m_sprAttackerWinLose.IgnoreScalingCalc = true;
		m_sprAttackerWinLose.Position = new Vector2(220 * Util.WidthDiv(), Screen.height/2);
		m_sprAttackerWinLose.m_RotationOffset = 90.0f;

		m_sprDefenderWinLose.Load("battlemode/green_youwin.png", new Vector2(0, 0), enums._ORIGIN.Center);
		m_sprDefenderWinLose.IgnoreScalingCalc = true;
		m_sprDefenderWinLose.Position = new Vector2(804 * Util.WidthDiv(), Screen.height/2);
		m_sprDefenderWinLose.m_RotationOffset = 270.0f;

		// The winner is read from StoredBarPosition as left by the previous summary, where zero or
		// above shows the defender winning. The current BarPosition is then stored for the next
		// summary.
		if(Game.m_pInstance.MainGame.GameDetails.BattleMode.StoredBarPosition >= 0)
		{
			m_sprDefenderWinLose.Load("battlemode/green_youwin.png");
			m_sprAttackerWinLose.Load("battlemode/red_youlose.png");
		}
		else
		{
			m_sprDefenderWinLose.Load("battlemode/red_youlose.png");
			m_sprAttackerWinLose.Load("battlemode/green_youwin.png");
		}
		Game.m_pInstance.MainGame.GameDetails.BattleMode.StoredBarPosition = Game.m_pInstance.MainGame.GameDetails.BattleMode.BarPosition;


		// Add Graphs
		m_sprAttackerWinLose.DeleteAnims();
		m_sprDefenderWinLose.DeleteAnims();
		Graph.CLinear attckfadeInOut1First1Second = new Graph.CLinear();
		attckfadeInOut1First1Second.Add(new Vector4(0, 0, 0, 0), 0);
		attckfadeInOut1First1Second.Add(new Vector4(0.5f, 0, 0, 0), 500);
		attckfadeInOut1First1Second.Add(new Vector4(0.5f, 0, 0, 0), 1500);
		attckfadeInOut1First1Second.Add(new Vector4(0.5f, 0, 0, 0), 2000);
		attckfadeInOut1First1Second.Loopable = false;
		attckfadeInOut1First1Second.DeleteWhenFinished = false;
		m_sprAttackerWinLose.Add(enums._TRANSFORM.Fade, attckfadeInOut1First1Second);

		Graph.CLinear defndfadeInOut1First1Second = new Graph.CLinear();
		defndfadeInOut1First1Second.Add(new Vector4(0, 0, 0, 0), 0);
		defndfadeInOut1First1Second.Add(new Vector4(0.5f, 0, 0, 0), 500);
		defndfadeInOut1First1Second.Add(new Vector4(0.5f, 0, 0, 0), 1500);
		defndfadeInOut1First1Second.Add(new Vector4(0.5f, 0, 0, 0), 2000);
		defndfadeInOut1First1Second.Loopable = false;
		defndfadeInOut1First1Second.DeleteWhenFinished = false;
		m_sprDefenderWinLose.Add(enums._TRANSFORM.Fade, defndfadeInOut1First1Second);
	}

	/// <summary>
	/// Per frame: handles touches whose previous state is Finished, then draws the layers back to
	/// front, counts ClickTimer down from 2 and animates the bonus count-up into the score.
	/// </summary>
	private void	RenderSinglePlayerSummary()
	{
		// Check button presses
		Game_Controller.CTouch td = null;
		for(int i = 0; i < Game.m_pInstance.GameController.HowManyTouches(); i++)
		{
			td = Game.m_pInstance.GameController.TouchData(i);

			// Other
			if(td.m_PrevState == Game_Controller._STATE.Finished)
			{
				// Accept clicks after the timer has expired
				if(ClickTimer <= 0.0f)
				{
					// Play
					if(m_hspPlay.Check(td.m_vPosition.x, td.m_vPosition.y, true))
					{
						// After a lost life the player stays on the same level. With no lives
						// left, a score that makes the high-score list goes to GameOver; otherwise
						// the game details are reset to a new game with a score of 0.
						if(!m_Increaselevel)
						{
							Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.ExitSummaryScreenSameLevel;
							if(Game.m_pInstance.MainGame.GameDetails.LivesDefender <= 0)
							{
								// If we're game over, set up the left values once we leave the screen
								// unless you have the high score
								if ( Game.m_pInstance.Title.HighScore.IsScoreWithinList( Game.m_pInstance.MainGame.GameDetails.Score ) )
								{
									Game.m_pInstance.MainGame.RemoveMolesFromLevel();
									Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.GameOver;
								}
								else
								{
									Game.m_pInstance.MainGame.GameDetails.SetStartGameVariables();
									Game.m_pInstance.MainGame.GameDetails.UpdateLevel();
									Game.m_pInstance.MainGame.GameDetails.UpdateLives();
									Game.m_pInstance.MainGame.GameDetails.Score = 0;
									Game.m_pInstance.MainGame.GameDetails.Start();
								}
							}
						}
						else
						{
							Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.ExitSummaryScreen;
						}

						// It has been the first time in resume game, therefore set the initial setting
						if(Game.m_pInstance.MainGame.GameDetails.IsGameResumed)
						{
							Game.m_pInstance.MainGame.GameDetails.Level -= 1;

							Game.m_pInstance.MainGame.GameDetails.IsGameResumed = false;
						}

						// Set a flag to remove the HUD as water
						Game.m_pInstance.MainGame.FirstLevelPlayed = false;

						// Clearing the touch and returning keeps the same tap from reaching Quit,
						// and skips drawing for this frame.
						td.Clear();
						return;
					}

					// Quit
					if(m_ShowQuit)
					{
						// Quit responds only when m_ShowQuit is set. The touch is cleared whether
						// or not it landed on Quit.
						if(m_hspQuit.Check(td.m_vPosition.x, td.m_vPosition.y, true))
						{
							Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.QuitGame;

							Debug.Log("Adlooper show interstial ad after game quit in GAmeSummary - SinglePlayer");
							AdLooperAndroid.showAd("quit_game_play", 10);
							Game.m_pInstance.MainGame.RemoveMolesFromLevel();
						}
						td.Clear();
					}
				}
			}
		}

		// Layers are drawn back to front: dim overlay, background, counters, title and caption,
		// rank, mole parts, hit and points images, door, glows, tape, and finally the plate.
		m_sprDarkGrey.Render(true);
		// Background
		m_Background.Render(true);

		// Stat info - Render
		m_Hit.Render(true);
		m_Misses.Render (true);
		m_Accuracy.Render(true);
		m_SpeedBonus.Render(true);
		m_BonusPoints.Render(true);

		// Level title/Indicator text/Rank icon
		m_Title.Render(true);
		m_Text.Render(true);

		// Rank is shown from 500 points, the same score at which ModifyRankIconViaScore first
		// assigns rank 0.
		if(Game.m_pInstance.MainGame.GameDetails.Score >= 500)
		{
			m_Rank.Render(true);
		}

		// 3 that are displayed per level
		m_sprFingerBody.Render(true);
		m_sprFingerFace.Render(true);
		m_sprFingerHat.Render(true);
		m_sprFingerOverlay.Render(true);

		// White flag overlay when first level
		// or on resume
		if(Game.m_pInstance.MainGame.GameDetails.Level == 0 && Game.m_pInstance.MainGame.GameDetails.Score != 0)
		{
			// The white-flag overlay is drawn on level 0 after a scored level, or on level 1 of a
			// resumed game.
			m_Overlay.Render(true);
		}
		if(Game.m_pInstance.MainGame.GameDetails.Level == 1 && Game.m_pInstance.MainGame.GameDetails.IsGameResumed)
		{
			m_Overlay.Render(true);
		}

		// Graphics
		m_HitOverlay.Render(true);
		m_PointsOverlay.Render(true);

		// Locked Door
		m_Door.Render(true);

		// Finger next level open portal
		m_sprUnlockGlow.Render(true);
		m_sprPortalGlow.Render(true);
		m_DoorTape.Render(true);

		// The plate, which is the Play prompt, appears only once ClickTimer runs out; taps are
		// accepted under the same condition.
		if(ClickTimer > 0.0f)
		{
			ClickTimer -= Game.m_pInstance.FrameTick;
		}
		else
		{
			m_Plate.Render(true);
		}

		// Update the score, and animate
		if(Game.m_pInstance.MainGame.GameDetails.Score != 0 && !Game.m_pInstance.MainGame.FirstLevelPlayed)
		{
			// Ensure the normalised value can't jump over 1.0f
			if(ClickTimer <= 0.0f)
			{
				// Clamping keeps normalised at 1 or below. A ClickTimer of 2 gives 0, 1 gives 0.5
				// and 0 gives 1, so with speed 90, accuracy 170 and bully 40 the score climbs from
				// m_StartScore to m_StartScore + 300.
				ClickTimer = 0.0f;
			}
			// Normalise the value between 0 and 1
			float normalised = (2.0f - ClickTimer) * 0.5f;

			// Interpolate using maths
			float calc = Mathf.Lerp(0.0f, (float)Game.m_pInstance.MainGame.GameDetails.SpeedScore + (float)m_AccuracyBonus + m_BullyBonus, normalised );
			// Update score
			Game.m_pInstance.MainGame.GameDetails.Score = m_StartScore + Mathf.CeilToInt(calc);

			// The counters use floor while the score uses ceil, so partway through the count the
			// shown digits can trail the score's increase.
			calc = Mathf.Lerp(0.0f, UnityEngine.Mathf.CeilToInt( Game.m_pInstance.MainGame.GameDetails.SpeedScore ), normalised );
			m_SpeedBonus.Text( Mathf.FloorToInt(calc).ToString("000") );

			calc = Mathf.Lerp(0.0f, m_AccuracyBonus, normalised );
			m_Accuracy.Text( Mathf.FloorToInt(calc).ToString("000") );

			calc = Mathf.Lerp(0.0f, m_BullyBonus, normalised );
			m_BonusPoints.Text( Mathf.FloorToInt(calc).ToString("0000") );

			// Crossing a rank threshold during the count-up triggers the rank pop and, in single
			// player, the rank-up sound.
			ModifyRankIconViaScore();
		}
		else
		{
			// With a zero score or on the first level the bonus counters read zero and the score
			// is left unchanged.
			m_SpeedBonus.Text( "000" );
			m_Accuracy.Text( "000" );
			m_BonusPoints.Text( "0000" );
		}
	}

	/// <summary>
	/// Per frame: settles whether the match is over, draws the slider, round or victory labels,
	/// banners and buttons, moves the knob from swipes, and handles Play and Quit taps.
	/// </summary>
	private void	RenderBattleModeSummary()
	{
		// Until the clicktimer is zero, it can be NaN or the game can be ended because
		// the scores are high enough, therefore zero the click timer.
		bool	instantEnd = false;
		int defWins = Game.m_pInstance.MainGame.GameDetails.BattleMode.DefenderRoundCount;
		int attWins = Game.m_pInstance.MainGame.GameDetails.BattleMode.AttackerRoundCount;
		// When the match is over ClickTimer is zeroed every frame, so the result and buttons
		// appear at once and taps are accepted immediately.
		if(defWins >= 5 || attWins >= 5 || Game.m_pInstance.MainGame.GameDetails.BattleMode.LivesOut())
		{
			instantEnd = true;
			ClickTimer = 0.0f;
		}

		bool	attLostGame = false;
		bool	defLostGame = false;
		// When lives run out, a defender at zero or fewer lives has lost; otherwise the attacker
		// has.
		if(Game.m_pInstance.MainGame.GameDetails.BattleMode.LivesOut())
		{
			if(Game.m_pInstance.MainGame.GameDetails.LivesDefender <= 0)
			{
				defLostGame = true;
			}
			else
			{
				attLostGame = true;
			}
		}

		// Render Slider Bar
		m_sprSliderBar.Render(true);

		// Render Victory/Defeat/round
		if(!instantEnd)
		{
			int round = Game.m_pInstance.MainGame.GameDetails.BattleMode.RoundCounter;
			// While the match is not over the label is reloaded each frame with round + 1, and it
			// is drawn further down once ClickTimer runs out.
			m_sprRoundText.Load("battlemode/round" + (round + 1).ToString() + ".png");
		}
		else
		{
			if(ClickTimer <= 0.0f)
			{
				// The victory sound plays once per Start, because m_PlayedVictorySound stays set
				// until Start clears it.
				if(!this.m_PlayedVictorySound)
				{
					Game.m_pInstance.MainGame.PlaySound("Audio/rankUp", 0.8f);
					m_PlayedVictorySound = true;
				}
				// Top ( The defender )
				if(defWins >= 5 || attLostGame)
				{
					m_sprRoundText.Load("battlemode/victory.png");
				}
				else
				{
					m_sprRoundText.Load("battlemode/defeat.png");
				}
				m_sprRoundText.Position = new Vector2(804 * Util.WidthDiv(), Screen.height/2);
				m_sprRoundText.m_RotationOffset = 270;
				m_sprRoundText.Render(true);
				// Bottom ( The attacker )
				if(attWins >= 5 || defLostGame)
				{
					m_sprRoundText.Load("battlemode/victory.png");
				}
				else
				{
					m_sprRoundText.Load("battlemode/defeat.png");
				}
				m_sprRoundText.Position = new Vector2(220 * Util.WidthDiv(), Screen.height/2);
				m_sprRoundText.m_RotationOffset = 90;
				m_sprRoundText.Render(true);
			}
			else
			{
				int round = Game.m_pInstance.MainGame.GameDetails.BattleMode.RoundCounter;
				m_sprRoundText.Load("battlemode/round" + (round + 1).ToString() + ".png");
				if(!instantEnd)
				{
					m_sprRoundText.Position = new Vector2(804 * Util.WidthDiv(), Screen.height/2);
					m_sprRoundText.m_RotationOffset = 270;
					m_sprRoundText.Render(true);
					m_sprRoundText.Position = new Vector2(220 * Util.WidthDiv(), Screen.height/2);
					m_sprRoundText.m_RotationOffset = 90;
					m_sprRoundText.Render(true);
				}
			}
		}

		// Render Slider Button
		m_sprSliderButton.Render(true);

		// During the countdown only the banners show, and only after round 0. Afterwards the round
		// labels, Play and, after round 0, Quit are drawn.
		if(ClickTimer > 0)
		{
			ClickTimer -= Game.m_pInstance.FrameTick;
			// Render defender / Attacker backgrounds
			if(Game.m_pInstance.MainGame.GameDetails.BattleMode.RoundCounter > 0)
			{
				m_sprDefenderWinLose.Render(true);
				m_sprAttackerWinLose.Render(true);
			}
		}
		else
		{
			if(!instantEnd)
			{
				// Top ( The defender )
				m_sprRoundText.Position = new Vector2(804 * Util.WidthDiv(), Screen.height/2);
				m_sprRoundText.m_RotationOffset = 270;
				m_sprRoundText.Render(true);
				// Bottom ( The attacker )
				m_sprRoundText.Position = new Vector2(220 * Util.WidthDiv(), Screen.height/2);
				m_sprRoundText.m_RotationOffset = 90;
				m_sprRoundText.Render(true);
			}

			// Render Play btn
			m_sprPlayBtn.Render(true);

			// Render Quit Btn
			if(Game.m_pInstance.MainGame.GameDetails.BattleMode.RoundCounter > 0)
			{
				m_sprQuitBtn.Render(true);
			}
		}

		// Check button presses
		Game_Controller.CTouch td = null;
		for(int i = 0; i < Game.m_pInstance.GameController.HowManyTouches(); i++)
		{
			td = Game.m_pInstance.GameController.TouchData(i);

			// Swipe?
			if(td.m_State == Game_Controller._STATE.Swiping)
			{
				// within area
				if(SliderArea.Check(td.m_vPosition.x, td.m_vPosition.y, true))
				{
					// within top/bottom
					float ypos = td.m_vPosition.y;
					// The knob follows a swipe only within the band from 243 to 522 times
					// HeightDiv. Its y is mirrored against Screen.height, so on a screen 768 high
					// a touch at 300 puts the knob at 468.
					if(ypos >= (243 * Util.HeightDiv()) && ypos <= (522 * Util.HeightDiv()))
					{
						Vector2 pos = m_sprSliderButton.Position;
						pos.y = Screen.height - td.m_vPosition.y;
						m_sprSliderButton.Position = pos;
					}
				}
			}

			// Other
			if(td.m_PrevState == Game_Controller._STATE.Finished)
			{
				// Accept clicks after the timer has expired
				if(ClickTimer <= 0.0f)
				{
					// Play btn
					if(m_hspPlay.Check(td.m_vPosition.x, td.m_vPosition.y, true))
					{
						// Play after a finished match resets round counts, markers, bar position,
						// handicap and both sides' lives to 3 before leaving.
						if(defWins >= 5 || attWins >= 5 || Game.m_pInstance.MainGame.GameDetails.BattleMode.LivesOut())
						{
							Game.m_pInstance.MainGame.GameDetails.BattleMode.AttackerRoundCount = 0;
							Game.m_pInstance.MainGame.GameDetails.BattleMode.DefenderRoundCount = 0;
							Game.m_pInstance.MainGame.GameDetails.BattleMode.RoundCounter = 0;
							Game.m_pInstance.MainGame.GameDetails.BattleMode.ClearRoundMarkers();
							Game.m_pInstance.MainGame.GameDetails.BattleMode.BarPositionHandicapOffset = 0;
							Game.m_pInstance.MainGame.GameDetails.BattleMode.BarPosition = 0;
							Game.m_pInstance.MainGame.GameDetails.BattleMode.RedrawBattleBar();
							Game.m_pInstance.MainGame.GameDetails.BattleMode.CalcNewHandicap();

							Game.m_pInstance.MainGame.GameDetails.LivesAttacker = 3;
							Game.m_pInstance.MainGame.GameDetails.LivesDefender = 3;
						}

						Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.ExitSummaryScreen;

						td.Clear();

						Game.m_pInstance.GameController.AllowSwipe = false;

						// Diag: Remodel randomiser
						float	top = 243.0f * Util.HeightDiv();
						float	bot = 522.0f * Util.HeightDiv();
						float	range = 30.0f / (bot - top);
						Vector2	pos = m_sprSliderButton.Position;
						float calcBarPos = 30.0f - (range * (pos.y - top));
						int		lvlNumber = (int)calcBarPos;
						Game.m_pInstance.MainGame.GameDetails.Level = lvlNumber;
					}
					// Quit btn
					if(Game.m_pInstance.MainGame.GameDetails.BattleMode.RoundCounter > 0)
					{
						if(m_hspQuit.Check(td.m_vPosition.x, td.m_vPosition.y, true))
						{
							Game.m_pInstance.MainGame.RemoveMolesFromLevel();
							Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.QuitGame;

							Debug.Log("Adlooper show interstial ad after game quit in GAmeSummary");
							AdLooperAndroid.showAd("quit_game_play", 10);

							td.Clear();

							Game.m_pInstance.GameController.AllowSwipe = false;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks the render path by game type each frame; Start must already have run for this summary.
	/// </summary>
	public void Render()
	{
		if(Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
		{
			RenderBattleModeSummary();
		}
		else
		{
			RenderSinglePlayerSummary();
		}
	}

	/// <summary>
	/// Entries are added in ascending m_Level, which FindIDFromlevel depends on. The first argument
	/// indexes m_MoleList, and door entries show the locked door instead of a caption.
	/// </summary>
	private void	BuildSummaryData()
	{
		// Level 0(1)		- Soft Top		- No Hat
		AddSummaryData(0, 0, "summary/softtop_text.png", 0.0f, false);
		// Level 1(2)		- Whiteflag		- No Hat
		AddSummaryData(0, 1, "summary/whiteflag_text.png", -12.0f, false);
		// Level 2(3)		- Door
		AddSummaryData(0, 2, "summary/lockeddoor.png", -12.0f, true);
		// Level 3(4-6)		- Hard Top		- Hat: Hard
		AddSummaryData(2, 3, "summary/hardtop_text.png", -2.0f, false);
		// Level 3(7-8)		- Bully Beef	- Hat: Beef
		AddSummaryData(11, 4, "summary/bullybeef_text.png", -12.0f, false);
		// X
		AddSummaryData(0, 5, "summary/lockeddoor.png", -12.0f, true);
		// Level 4(9-11) 	- Ham			- Hat: Ham
		AddSummaryData(7, 6, "summary/ham_text.png", -12.0f, false);
		// Level 5(12-14)   - Medic			- Hat: Medic
		AddSummaryData(5, 7, "summary/medic_text.png", -12.0f, false);
		// X
		AddSummaryData(0, 8, "summary/lockeddoor.png", -12.0f, true);
		// Level 6(15-17)	- Flyboy		- Hat: Flyboy
		AddSummaryData(8, 9, "summary/flyboy_text.png", -12.0f, false);
		// X
		AddSummaryData(0, 10, "summary/lockeddoor.png", -12.0f, true);
		// Level 7(18-20)	- Skinny		- Hat: Skinny
		AddSummaryData(9, 11, "summary/skinny_text.png", -12.0f, false);
		// Level 8(21+)		- Hat: General
		// X
		AddSummaryData(0, 12, "summary/lockeddoor.png", -12.0f, true);
		// Consecutive door entries at levels 12 and 13 both point at mole 0, as the other door
		// entries do.
		AddSummaryData(0, 13, "summary/lockeddoor.png", -12.0f, true);
		// Level 9(23-25)
		AddSummaryData(3, 14, "summary/treadheadA_text.png", -12.0f, false);
		// Level 10(26-28)	- Parachute		- Hat:Parachute
		AddSummaryData(10, 15, "summary/parachute_text.png", -12.0f, false);
		// X
		AddSummaryData(0, 16, "summary/lockeddoor.png", -12.0f, true);
		// Level 11(29-31)
		AddSummaryData(4, 17, "summary/treadheadB_text.png", -12.0f, false);
		AddSummaryData(0, 18, "summary/lockeddoor.png", -12.0f, true);
		// Level 12	- Door - General
		AddSummaryData(1, 19, "summary/general_text.png", -13.0f, false);
		AddSummaryData(0, 20, "summary/lockeddoor.png", -12.0f, true);
	}

	/// <summary>
	/// Returns the last entry whose m_Level is at or below _level. Levels run 0 to 20 in order, so
	/// level 9 gives entry 9, level 35 gives entry 20, and a negative level falls back to entry 0.
	/// Initialise must run first, or indexing the empty list throws.
	/// </summary>
	private FingerSummary FindIDFromlevel(int _level)
	{
		FingerSummary obj = m_SummaryData[0];

		foreach(FingerSummary curobj in m_SummaryData)
		{
			if(_level >= curobj.m_Level)
			{
				obj = curobj;
			}
		}

		return obj;
	}

	// Selects the Mole Data based on the level you have reached.
	private void	SetCorrectMoleData()
	{
		m_sprFingerOverlay.Visible = false;
		// After a scored level that is not the first, the next level's entry is shown instead of
		// the one just played.
		int id = Game.m_pInstance.MainGame.GameDetails.Level;
		if(!Game.m_pInstance.MainGame.FirstLevelPlayed && Game.m_pInstance.MainGame.GameDetails.Score != 0)
		{
			id++;
		}

		FingerSummary findata = FindIDFromlevel(id);

		// The caption y moves by the negative of m_HeightOffset: an offset of -12 places it at 555
		// instead of 543.
		m_Text.Load(findata.m_ResourceText, new Vector2(256, 543 - findata.m_HeightOffset), enums._ORIGIN.Center);

		Game_Data.Mole	mole = m_MoleList[findata.m_ID];
		Game_Data.MoleResource	moleres = mole.Resource;
		m_sprFingerBody.Load(moleres.Pouch.Graphic, new Vector2(260, 445), enums._ORIGIN.BottomCenter);
		// The body's offset is scaled by 0.6 and its size by 0.62; the hat and face use 0.62 for
		// both.
		m_sprFingerBody.Position += (moleres.Pouch.Offset*0.6f);
		m_sprFingerBody.Scale = 0.62f;

		// Levels 4 and 15 enlarge the body to 0.85 and fix its position, replacing the offset
		// placement above.
		if(id == 15 || id == 4)
		{
			m_sprFingerBody.Scale = 0.85f;
			m_sprFingerBody.Position = new Vector2(260, 437.0f);
		}
		
		m_sprFingerHat.Load(moleres.Hat.Graphic, new Vector2(260, 445), enums._ORIGIN.Center);
		m_sprFingerHat.Position += (moleres.Hat.Offset*0.62f);
		m_sprFingerHat.Scale = 0.62f;

		m_sprFingerFace.Load(moleres.FaceNormal.Graphic, new Vector2(260, 445), enums._ORIGIN.Center);
		m_sprFingerFace.Position += (moleres.FaceNormal.Offset*0.62f);
		m_sprFingerFace.Scale = 0.62f; 	// Change this scale only

		// Medic overlay 
		if(mole.Name.IndexOf("medic", StringComparison.OrdinalIgnoreCase) != -1)
		{
			// A mole whose name contains "medic" in any letter case gets the stethoscope;
			// otherwise the overlay stays hidden from the top of this method.
			m_sprFingerOverlay.Visible = true;
			m_sprFingerOverlay.Load("Textures/moles/medic_stethoscope", new Vector2(260, 509), enums._ORIGIN.Center);
			m_sprFingerOverlay.Position += (moleres.FaceNormal.Offset*0.62f);
			m_sprFingerOverlay.Scale = 0.62f; 	// Change this scale only
		}

		// Set next locked prefab
		if(findata.m_IsDoor == false)
		{
			// Caption entries hide the door and both glows and zero the tape, so no door state
			// carries over from the previous summary.
			m_Door.Visible = false;
			m_Text.Visible = true;
			m_sprUnlockGlow.Visible = false;
			m_sprPortalGlow.Visible = false;
			m_DoorTape.Alpha = 0.0f;
		}
		else
		{
			m_Door.Visible = true;
			m_Text.Visible = false;

			// Fade in the lock
			m_sprUnlockGlow.DeleteAnims();

			// Door entries at level 20 or above show a still, half-alpha lock and the tape without
			// the portal glow. Earlier doors re-add the looping lock pulse removed above and show
			// the portal.
			if(findata.m_Level >= 20)
			{
				m_sprUnlockGlow.DeleteAnims();
				m_sprUnlockGlow.Alpha = 0.5f;
				m_sprUnlockGlow.Visible = true;
				m_sprPortalGlow.Visible = false;
				m_DoorTape.Alpha = 0.5f;
			}
			else
			{
				Graph.CLinear starFade = new Graph.CLinear();
				starFade.Add(new Vector4(0.5f, 0, 0, 0), 0.0);
				starFade.Add(new Vector4(0.0f, 0, 0, 0), 300.0);
				starFade.Add(new Vector4(0.5f, 0, 0, 0), 600.0);
				starFade.Loopable = true;
				starFade.DeleteWhenFinished = false;
				m_sprUnlockGlow.Add( enums._TRANSFORM.Fade, starFade );

				m_sprUnlockGlow.Visible = true;
				m_sprPortalGlow.Visible = true;
				m_DoorTape.Alpha = 0.0f;
			}
		}
	}

	/// <summary>
	/// Appends one row; the order of calls is the order FindIDFromlevel scans.
	/// </summary>
	private void AddSummaryData(int _id, int _level, string _resource, float _heightoffset, bool _isdoor)
	{
		FingerSummary summary = new FingerSummary();

		summary.m_ID = _id;
		summary.m_Level = _level;
		summary.m_ResourceText = _resource;
		summary.m_HeightOffset = _heightoffset;
		summary.m_IsDoor = _isdoor;

		m_SummaryData.Add(summary);
	}

	/// <summary>
	/// Score bands: 4,999 gives corporal (1) and 5,000 gives sergeant (2). Below 500 the lance
	/// corporal image loads, but m_RankID is left as it was, so no pop plays. A negative score
	/// matches no branch and changes nothing.
	/// </summary>
	private void	ModifyRankIconViaScore()
	{
		// Height changes on tween are required to position the text correctly.
		int	curScore = Game.m_pInstance.MainGame.GameDetails.Score;
		if(curScore >= 0 && curScore < 2000)
		{
			if(curScore >= 500)
			{
				m_RankID = 0;
			}
			// Lance Corporal
			m_Rank.Load("summary/lancecorporal.png", new Vector2(488, 290), enums._ORIGIN.Center);
		}
		else if(curScore >= 2000 && curScore < 5000)
		{
			m_RankID = 1;
			// Corporal
			m_Rank.Load("summary/corporal.png", new Vector2(488, 290), enums._ORIGIN.Center);
		}
		else if(curScore >= 5000 && curScore < 10000)
		{
			m_RankID = 2;
			// Sergeant
			m_Rank.Load("summary/sergeant.png", new Vector2(488, 290), enums._ORIGIN.Center);
		}
		else if(curScore >= 10000 && curScore < 20000)
		{
			m_RankID = 3;
			// Staff Sergeant
			m_Rank.Load("summary/staffsergeant.png", new Vector2(488, 290), enums._ORIGIN.Center);
		}
		else if(curScore >= 20000 && curScore < 45000)
		{
			m_RankID = 4;
			// 2nd Lieutenant
			m_Rank.Load("summary/secondlieutenant.png", new Vector2(488, 290), enums._ORIGIN.Center);
		}
		else if(curScore >= 45000 && curScore < 70000)
		{
			m_RankID = 5;
			// Lieutenant
			m_Rank.Load("summary/lieutenant.png", new Vector2(488, 290), enums._ORIGIN.Center);
		}
		else if(curScore >= 70000 && curScore < 100000)
		{
			m_RankID = 6;
			// Captain
			m_Rank.Load("summary/captain.png", new Vector2(488, 290), enums._ORIGIN.Center);
		}
		else if(curScore >= 100000)
		{
			m_RankID = 7;
			// Brigadier
			m_Rank.Load("summary/brigadier.png", new Vector2(488, 290), enums._ORIGIN.Center);
		}

		// Animates only on a change. With speed 0.4 the scale goes 0.75, then 1.32 at 300, 0.85 at
		// 400, 1.08 at 500, 0.95 at 600 and 1.0 at 700, after which the graph removes itself.
		if(m_RankID != m_PreviousRankID)
		{
			m_PreviousRankID = m_RankID;

			// GFX
			m_Rank.DeleteAnims();
			float speed = 0.4f;
			Graph.CLinear showmodifyall = new Graph.CLinear();
			showmodifyall.Add(new Vector4(0.75f, 0, 0, 0), 0*speed);
			showmodifyall.Add(new Vector4(1.32f, 0, 0, 0), 750*speed);
			showmodifyall.Add(new Vector4(0.85f, 0, 0, 0), 1000*speed);
			showmodifyall.Add(new Vector4(1.08f, 0, 0, 0), 1250*speed);
			showmodifyall.Add(new Vector4(0.95f, 0, 0, 0), 1500*speed);
			showmodifyall.Add(new Vector4(1.0f, 0, 0, 0), 1750*speed);
			showmodifyall.Loopable = false;
			showmodifyall.DeleteWhenFinished = true;
			m_Rank.Add( enums._TRANSFORM.Scale, showmodifyall );

			// Can SFX
			if ( Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.SinglePlayer )
			{
				Game.m_pInstance.MainGame.PlaySound("Audio/rankUp", 0.8f);
			}
		}
	}


	///////////////////////////////////
	// Classes
	///////////////////////////////////
	public class FingerSummary
	{
		// Variables
		public int		m_ID				= -1;
		/// <summary>
		/// One summary table row. m_ID indexes m_MoleList, m_Level is the lowest level the row
		/// covers, m_HeightOffset shifts the caption, and m_IsDoor shows the door in place of the
		/// caption.
		/// </summary>
		public int		m_Level				= 0;
		public string	m_ResourceText		= string.Empty;
		public float	m_HeightOffset		= 0.0f;
		public bool		m_IsDoor			= false;
	}

}
