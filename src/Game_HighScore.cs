/*
 * Keeps a ranked high-score table and draws it as a scrolling screen with back and play-again
 * buttons. Create builds the entries and their text and badge sprites in one scene. Load then
 * copies saved values over them. Position lays out the rows. InsertScore places a new score and
 * keeps the table sorted from the lowest entry at index zero to the highest. Each insert saves the
 * table through Dirty. Render draws the scene each frame, acts on button touches and advances any
 * scroll begun by ScrollScoresUp.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game_HighScore
{
	/// <summary>
	/// One table row: the name, score and level values, plus the three text objects and the badge
	/// sprite that show them.
	/// </summary>
	public class HighScoreData
	{
		private int m_Score				= 0;
		private int m_Level				= 0;
		private string m_Name			= string.Empty;
		private Sprite m_Rank			= new Sprite();

		private LargeBitmapFont m_fntName	= new LargeBitmapFont();
		private LargeBitmapFont m_fntScore	= new LargeBitmapFont();
		private LargeBitmapFont m_fntLevel	= new LargeBitmapFont();
		
		public string		Name		{	get { return m_Name;	}  set { m_Name		= value; }	}
		public int			Score		{	get { return m_Score;	}  set { m_Score	= value; }	}
		public int			Level		{	get { return m_Level;	}  set { m_Level	= value; }	}
		public Sprite		Rank		{	get { return m_Rank;	}  set { m_Rank		= value; }	}
		public LargeBitmapFont FontName	{	get { return m_fntName;	}	}
		public LargeBitmapFont FontScore{	get { return m_fntScore;}	}
		public LargeBitmapFont FontLevel{	get { return m_fntLevel;}	}

		
	}



	/// <summary>
	/// Sorted ascending: index 0 holds the lowest score, and the last index holds the highest,
	/// which is drawn at the top.
	/// </summary>
	private List<HighScoreData> m_Data	= new List<HighScoreData>();

	// Background
	private Sprite				m_sprBackground		= new Sprite();
	
	// Back button
	private Sprite				m_sprBackButton		= new Sprite();

	// Play again button
	private Sprite				m_sprPlayAgainButton= new Sprite();

	// Hotspot
	private HotSpot				m_hspBackBtn		= new HotSpot();
	private HotSpot				m_hspPlayAgainBtn	= new HotSpot();

	private int					m_CharacterValueLength		= 8;
	/// <summary>
	/// Position adds this gap and the character height together to get the vertical step between
	/// rows.
	/// </summary>
	private float				m_GapBetweenLines			= 15;
	
	private float				m_CharacterHeight			= 36;
	private float				m_CharacterWidth			= 36;
	private Scene2D				m_Scene						= new Scene2D();

	/// <summary>
	/// Scroll state: Render moves MovementOffset toward -MoveToOffset at ScrollSpeed while Moving
	/// is set, and touches on the buttons are ignored during the scroll.
	/// </summary>
	private bool				m_Moving			= false;
	private float				m_MovementOffset	= 0;
	private float				m_MoveToOffset		= 0;
	private float				m_ScrollSpeed		= 0;
	
	private bool				m_DisableBackButton			= false;
	private bool				m_EnabledPlayAgainButton	= false;


	#region Properties
	public List<HighScoreData>	HighScoreDataPtr 		{	get { return m_Data;				} 	}
	public int					CharacterValueLength	{	get { return m_CharacterValueLength;}	set { m_CharacterValueLength	= value;				}	}
	public float				GapBetweenLines			{	get { return m_GapBetweenLines;		}	set { m_GapBetweenLines			= value;				}	}
	public float				CharacterHeight
	{	
		get { return m_CharacterHeight;}	set 
		{ 
			// Only the score text picks up the new letter height. Position reads this value when
			// it is called, so set it before calling Position.
			m_CharacterHeight	= value;				
			foreach(HighScoreData lData in m_Data)
			{
				lData.FontScore.DefaultLetterHeight = m_CharacterHeight;
			}

		}	
	}

	public bool					Moving					{	get { return m_Moving;	}	set {	m_Moving = value;		}	}
	public float				MovementOffset			{	get { return m_MovementOffset;	}	set {	m_MovementOffset = value;		}	}
	public float				MoveToOffset			{	get { return m_MoveToOffset;	}	set {	m_MoveToOffset = value; }	}
	public float				ScrollSpeed				{	get { return m_ScrollSpeed; 	}	set {	m_ScrollSpeed = value; }	}

	public float				CharacterWidth
	{	
		get { return m_CharacterWidth;}	set 
		{ 
			m_CharacterWidth		= value;
			foreach(HighScoreData lData in m_Data)
			{
				lData.FontScore.DefaultLetterWidth = m_CharacterWidth;
			}

		}	
	}
	
	public bool					DisableBackButton		{	get { return m_DisableBackButton;		}	set { m_DisableBackButton			= value;		}	}
	public bool					EnabledPlayAgainButton	{	get { return m_EnabledPlayAgainButton;	}	set { m_EnabledPlayAgainButton		= value;		}	}


	#endregion

	/// <summary>
	/// Builds the rows with scores that rise by _increment, so the list is sorted from the start.
	/// Every text object and badge is added to the scene here, so rows added any other way would
	/// not be drawn.
	/// </summary>
	public void Create(int _count, int _startscore, int _increment)
	{
		m_Data.Clear();

		// The bound is inclusive, so _count + 1 rows are made; for example, _count 9 gives the ten
		// rows that InsertScore indexes up to 9.
		for(int i = 0; i <= _count; i++)
		{
			HighScoreData lHighScore	= new HighScoreData();
			lHighScore.Name				= "Tin Planet";
			lHighScore.Score			= _startscore + (_increment * i);
			lHighScore.FontScore.InitialiseFromXml("Textures/font_typewriter");
			lHighScore.FontScore.ScaleWidth		= 0.8f;
			lHighScore.FontScore.ScaleHeight	= 0.8f;
			lHighScore.FontScore.Padding		= -14;
			m_Scene.Add(lHighScore.FontScore);
			// Scores are zero-padded to eight digits, for example 1234 becomes "00001234".
			lHighScore.FontScore.Text(lHighScore.Score.ToString("00000000"));
            ModifyRankIconViaScore(lHighScore.Rank, lHighScore.Score);
			m_Scene.Add(lHighScore.Rank);

			lHighScore.FontLevel.InitialiseFromXml("Textures/font_typewriter");
			lHighScore.FontLevel.ScaleWidth		= 0.8f;
			lHighScore.FontLevel.ScaleHeight	= 0.8f;
			lHighScore.FontLevel.Padding		= -14;
			m_Scene.Add(lHighScore.FontLevel);
			lHighScore.FontLevel.Text(lHighScore.Level.ToString("00"));

			lHighScore.FontName.InitialiseFromXml("Textures/font_typewriter");
			lHighScore.FontName.ScaleWidth		= 0.8f;
			lHighScore.FontName.ScaleHeight		= 0.8f;
			lHighScore.FontName.Padding			= -14;
			m_Scene.Add(lHighScore.FontName);
			lHighScore.FontName.Text(lHighScore.Name);
			
			m_Data.Add(lHighScore);
		}
	}


	/// <summary>
	/// Stacks the rows downward from the highest score. With a height of 36 and a gap of 15, the
	/// third row (counter 2) sits 102 below the given y.
	/// </summary>
	public void Position(Vector2 _nameposition, Vector2 _scoreposition)
	{
		int counter = 0;
		for(int i = (m_Data.Count - 1); i > -1; i--)
		{
			m_Data[i].FontName.Position = new Vector2(_nameposition.x, _nameposition.y+(counter * m_CharacterHeight) + (GapBetweenLines * counter)); 
			// The level and badge columns sit to the right of the score column, at fixed offsets
			// from _scoreposition.x.
			m_Data[i].FontScore.Position = new Vector2(_scoreposition.x-12, _scoreposition.y+(counter * m_CharacterHeight) + (GapBetweenLines * counter));
			m_Data[i].FontLevel.Position = new Vector2(_scoreposition.x+165, _scoreposition.y+(counter * m_CharacterHeight) + (GapBetweenLines * counter));
			m_Data[i].Rank.Position		 = new Vector2(_scoreposition.x+250, _scoreposition.y+(counter * m_CharacterHeight) + (GapBetweenLines * counter));
			m_Data[i].Rank.Origin		 = enums._ORIGIN.Center;
			ModifyRankIconViaScore(m_Data[i].Rank, m_Data[i].Score);
			m_Data[i].Rank.Scale		 = 1;
			counter++;
		}
	}



	/// <summary>
	/// Overwrites a row only where a saved key exists for its index, such as "Score3" for row 3;
	/// rows without saved keys keep the values from Create.
	/// </summary>
	public void Load()
	{
		int count = 0;
		foreach(HighScoreData lData in m_Data)
		{
			if(PlayerPrefs.HasKey("Name" + count)) lData.Name = PlayerPrefs.GetString("Name" + count);
			if(PlayerPrefs.HasKey("Score" + count)) lData.Score = PlayerPrefs.GetInt("Score" + count);
			if(PlayerPrefs.HasKey("Level" + count)) lData.Level = PlayerPrefs.GetInt("Level" + count);
			lData.FontScore.Text(lData.Score.ToString("00000000"));
			// Levels are shown one higher than they are stored, so a stored 0 shows as "01".
			lData.FontLevel.Text((lData.Level+1).ToString("00"));
			lData.FontName.Text(lData.Name);
            ModifyRankIconViaScore(lData.Rank, lData.Score);
            count++;
		}
	}

	/// <summary>
	/// Resets every row to the default name and zero score and level, writes those values to the
	/// same keys that Load reads, and refreshes the badges.
	/// </summary>
	public void Clear()
	{
		int count = 0;
		foreach(HighScoreData lData in m_Data)
		{
			lData.Name  = "Tin Planet";
			lData.Score = 0;
			lData.Level = 0;
			lData.FontScore.Text(lData.Score.ToString("00000000"));
			lData.FontLevel.Text((lData.Level+1).ToString("00"));
			lData.FontName.Text(lData.Name);
			
			PlayerPrefs.SetString("Name" + count, lData.Name);
			PlayerPrefs.SetInt("Score" + count, lData.Score);
			PlayerPrefs.SetInt("Level" + count, lData.Level);
			count++;
		}

		PlayerPrefs.Save();

        UpdateRankImages();
	}

	/// <summary>
	/// Writes each row under its index, in the same key scheme as Load, then flushes to disk.
	/// </summary>
	public void Save()
	{
		int count = 0;
		foreach(HighScoreData lData in m_Data)
		{
			PlayerPrefs.SetString("Name" + count, lData.Name);
			PlayerPrefs.SetInt("Score" + count, lData.Score);
			PlayerPrefs.SetInt("Level" + count, lData.Level);
			
			count++;
		}

		PlayerPrefs.Save();
	}

	/// <summary>
	/// Shifts rows 1.._to down by one, dropping the old row 0 and leaving row _to free for the
	/// caller to overwrite.
	/// </summary>
	private void MoveScoresDown(int _to)
	{
		for(int i = 1; i <= _to; i++)
		{
			m_Data[i-1].Score = m_Data[i].Score;
			m_Data[i-1].Name = m_Data[i].Name;
			m_Data[i-1].Level = m_Data[i].Level;
			m_Data[i-1].FontScore.Text(m_Data[i-1].Score.ToString("00000000"));
			m_Data[i-1].FontLevel.Text((m_Data[i-1].Level+1).ToString("00"));
			m_Data[i-1].FontName.Text(m_Data[i-1].Name);
		}
	}

	/// <summary>
	/// Marks the score and name text for redraw, then refreshes the badges and saves, so each
	/// successful insert is written to disk at once.
	/// </summary>
	public void Dirty()
	{
		foreach(HighScoreData lData in m_Data)
		{
			lData.FontScore.Dirty = true;
			lData.FontName.Dirty = true;
		}

		UpdateRankImages();
		Save();
	}

	/// <summary>
	/// Only a score above the lowest entry counts as in the list, as InsertScore takes it.
	/// </summary>
	public bool IsScoreWithinList(int _score)
	{
		if(_score > m_Data[0].Score) 
			return true;

		return false;
	}

	/// <summary>
	/// Returns -1 if the score does not beat the lowest row. Otherwise it returns the new row's
	/// place counted from the top, starting at 0. Indexing up to 9 assumes at least ten rows.
	/// </summary>
	public int InsertScore(string _name, int _value, int _level)
	{
		int result			= -1;

		if(_value <= m_Data[0].Score) 
			return result;
		

		// A score equal to or above the current top takes the top row, and every other row moves
		// down one.
		if(_value >= m_Data[9].Score)
		{
			MoveScoresDown(9);
			m_Data[9].Name  = _name;
			m_Data[9].Score = _value;
			m_Data[9].Level = _level;
			m_Data[9].FontScore.Text(m_Data[9].Score.ToString("00000000"));
			m_Data[9].FontName.Text(m_Data[9].Name.ToString());
			m_Data[9].FontLevel.Text((m_Data[9].Level+1).ToString("00"));
			Dirty();

			result = 0;
			return result;
		}

		// Finds the first row whose score is at least _value; the new score goes just below that
		// row. A tie therefore ranks under the existing entry.
		for(int i = 1; i < m_Data.Count ;i++)
		{
			if(_value <= m_Data[i].Score) 
			{
				MoveScoresDown(i - 1);
				m_Data[i-1].Name  = _name;
				m_Data[i-1].Score = _value;
				m_Data[i-1].Level = _level;
				m_Data[i-1].FontScore.Text(m_Data[i-1].Score.ToString("00000000"));
				m_Data[i-1].FontName.Text(m_Data[i-1].Name.ToString());
				m_Data[i-1].FontLevel.Text((m_Data[i-1].Level+1).ToString("00"));
				Dirty();
				// With ten rows, a score that lands at i = 3 is written to row 2 and returns 10 -
				// 3 = 7, meaning seven rows sit above it.
				result = (m_Data.Count - i);
				return result;
			}
		}

		return result;
	}

	public void Initialise()
	{
		m_sprBackground.Load("background.png",	new Vector2(0, 0), enums._ORIGIN.TopLeft);
		m_sprBackground.Size		= new Vector2(1024, 768);

		m_sprBackButton.Load("summary/menu.png", new Vector2(581, 696), enums._ORIGIN.Center);
		m_hspBackBtn.AddArea( new Rect( 521, 663, 113, 66), false);
		
		m_sprPlayAgainButton.Load("summary/playagain_small.png", new Vector2(751, 696), enums._ORIGIN.Center);
		m_hspPlayAgainBtn.AddArea( new Rect( 656, 663, 182, 66), false);

		m_Scene.Add(m_sprBackground);
		m_Scene.Add(m_sprBackButton);
		m_Scene.Add(m_sprPlayAgainButton);
	}

	/// <summary>
	/// The scene is drawn before touches are handled, and scrolling is advanced after them, so a
	/// new offset shows on the next frame.
	/// </summary>
	public void Render()
	{
		if(EnabledPlayAgainButton)
		{
			m_sprPlayAgainButton.Visible = true;
		}else
		{
			m_sprPlayAgainButton.Visible = false;
		}


		if(DisableBackButton == true)
		{
			m_sprBackButton.Visible = false;
		}else 
		{
			m_sprBackButton.Visible = true;
		}


		m_Scene.Render(true);		
		
		Game_Controller.CTouch lTouch = null;
		for(int i = 0; i < Game.m_pInstance.GameController.HowManyTouches(); i++)
		{
			lTouch = Game.m_pInstance.GameController.TouchData(i);

			// The back button works only while it is shown and no scroll is running; it sets the
			// title state to 0.
			if( m_hspBackBtn.Check(lTouch.m_vPosition.x, lTouch.m_vPosition.y, true) && !DisableBackButton && !Moving) 
				Game.m_pInstance.Title.State = 0;

			if( m_hspPlayAgainBtn.Check( lTouch.m_vPosition.x, lTouch.m_vPosition.y, true) && !DisableBackButton && !Moving && EnabledPlayAgainButton) 
			{	
				Game.m_pInstance.State = Game._STATE.LoadMainGame;
                // Starting a new game also zeroes the saved resume values.
                PlayerPrefs.SetInt("ResumeLevel", 0);
                PlayerPrefs.SetInt("ResumeScore", 0);
                PlayerPrefs.SetInt("ResumeLives", 0);
                PlayerPrefs.Save();
			}
		}

		if(Moving == true)
		{
			// The offset falls by FrameTick times the speed until it passes the target. It is then
			// clamped there and the scroll stops. With a target of 0 it stops on the first frame.
			m_MovementOffset -=(Game.m_pInstance.FrameTick * m_ScrollSpeed);
			if(m_MovementOffset <= -m_MoveToOffset)
			{
				m_MovementOffset = -m_MoveToOffset;
				Moving = false;
			}
		}

		Vector2 lPosition = new Vector2(0, m_MovementOffset);
		m_Scene.Position = lPosition;
	}


	public void UpdateRankImages()
	{
        foreach (HighScoreData lData in m_Data)
        {
            ModifyRankIconViaScore(lData.Rank, lData.Score);
        }
	}

	/// <summary>
	/// Picks the badge texture by score band; for example, 7500 falls in the 5000 to 9999 band. A
	/// negative score loads no texture.
	/// </summary>
	private void ModifyRankIconViaScore(Sprite _sprite, int _score)
	{
		if(_score >= 0 && _score < 2000)
		{
			_sprite.Load("highscore/highscore_lancecorporal.png");
		}else
		if(_score >= 2000 && _score < 5000)
		{
			_sprite.Load("highscore/highscore_corporal.png");
		}else
		if(_score >= 5000 && _score < 10000)
		{
			_sprite.Load("highscore/highscore_sergeant.png");
		}else
		if(_score >= 10000 && _score < 20000)
		{
			_sprite.Load("highscore/highscore_staffsergeant.png");
		}else
		if(_score >= 20000 && _score < 45000)
		{
			_sprite.Load("highscore/highscore_2ndliutenant.png");
		}else
		if(_score >= 45000 && _score < 70000)
		{
			_sprite.Load("highscore/highscore_liutenant.png");
		}else
		if(_score >= 70000 && _score < 100000)
		{
			_sprite.Load("highscore/highscore_captain.png");
		}else
		if(_score >= 100000)
		{
			_sprite.Load("highscore/highscore_brigadier.png");
		}

        // Below 500 the badge is hidden.
        _sprite.Visible = _score >= 500;
	}

	/// <summary>
	/// Ids 3 to 10 set a distance and speed that grow with the id. Any other id keeps the previous
	/// target and speed, but still restarts the scroll from 0.
	/// </summary>
	public void ScrollScoresUp(int _id)
	{
		Moving = true;

		if(_id == 3)
		{
			m_MoveToOffset		= 70;
			m_ScrollSpeed		= 25;
		}else if(_id == 4)
		{
			m_MoveToOffset		= 120;
			m_ScrollSpeed		= 50;
		}else if(_id == 5)
		{
			m_MoveToOffset		= 180;
			m_ScrollSpeed		= 75;
		}else if(_id == 6)
		{
			m_MoveToOffset		= 230;
			m_ScrollSpeed		= 85;
		}else if(_id == 7)
		{
			m_MoveToOffset		= 290;
			m_ScrollSpeed		= 100;
		}else if(_id == 8)
		{
			m_MoveToOffset		= 350;
			m_ScrollSpeed		= 120;
		}else if(_id == 9)
		{
			m_MoveToOffset		= 395;
			m_ScrollSpeed		= 140;
		}else if(_id == 10)
		{
			m_MoveToOffset		= 440;
			m_ScrollSpeed		= 160;
		}

		m_MovementOffset	= 0;
	}

	/// <summary>
	/// Cancels a scroll and puts the scene back at its unscrolled position at once.
	/// </summary>
	public void ScrollScoresDown()
	{
		m_MovementOffset	= 0;
		m_MoveToOffset		= 0;
		Moving				= false;
		m_Scene.Position	= new Vector2(0,0);
	}
}
