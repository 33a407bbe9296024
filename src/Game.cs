using UnityEngine;

/// <summary>
/// The script Unity calls: builds the game's parts and runs one frame of the title or the main
/// game on each Update.
/// </summary>
public class Game : MonoBehaviour
{
	public enum _STATE
	{
		Title,
		LoadMainGame,
		MainGame
	};

	public static Game m_pInstance = null;

	public float m_fDesignedWidth = 1024.0f;
	public float m_fDesignedHeight = 768.0f;

	private _STATE m_State = _STATE.Title;
	private float m_FrameTick = 0.0f;
	private float m_ActualFrameTick = 0.0f;

	public Game_Controller GameController { get; private set; }
	public ContactSheet ContactSheet { get; private set; }
	public Game_Data GameData { get; private set; }
	public Game_MainGame MainGame { get; private set; }
	public Game_Title Title { get; private set; }
	public Game_KeyboardEntry KeyboardEntry { get; private set; }

	public _STATE State { get { return m_State; } set { m_State = value; } }
	/// <summary>
	/// This frame's time in seconds; the main game sets it to 0 while paused.
	/// </summary>
	public float FrameTick { get { return m_FrameTick; } set { m_FrameTick = value; } }
	/// <summary>
	/// This frame's time in seconds, never zeroed.
	/// </summary>
	public float ActualFrameTick { get { return m_ActualFrameTick; } }

	public void Awake()
	{
		m_pInstance = this;
	}

	public void Start()
	{
		GameController = new Game_Controller();
		ContactSheet = new ContactSheet();

		GameData = new Game_Data();
		GameData.Scan("gamedata");

		MainGame = new Game_MainGame();
		MainGame.Initiailise();

		Title = new Game_Title();
		Title.Initialise();

		KeyboardEntry = new Game_KeyboardEntry();

		m_State = _STATE.Title;
	}

	public void Update()
	{
		m_ActualFrameTick = Time.deltaTime;
		m_FrameTick = Time.deltaTime;

		GameController.Update();

		switch (m_State)
		{
			case _STATE.Title:
				Title.Render();
				KeyboardEntry.Render();
				break;

			case _STATE.LoadMainGame:
				MainGame.StartNewGame();
				MainGame.LoadLevel();
				break;

			case _STATE.MainGame:
				MainGame.Render(0);
				if (MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
					MainGame.Render(1);

				if (MainGame.State == Game_MainGame._MAINGAME.GameOver)
				{
					Title.StoreHighscoreData.Score = MainGame.GameDetails.Score;
					Title.StoreHighscoreData.Level = MainGame.GameDetails.Level;
					Title.StoreHighscoreData.EnableHighScoreDisplay = true;
				}

				if (MainGame.State == Game_MainGame._MAINGAME.GameOver || MainGame.State == Game_MainGame._MAINGAME.QuitGame)
				{
					MainGame.MusicStop(0);
					Title.State = 0;
					m_State = _STATE.Title;
				}
				break;
		}
	}
}
