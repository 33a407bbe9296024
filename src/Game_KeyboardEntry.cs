/*
 * Lets the player type a name into a new high-score row by tapping on-screen keys. ShowPage picks
 * the row, loads the page image and scrolls the high-score table; after that, Render draws the
 * table and keys each title frame and acts on every touch the frame after its finger lifts. Letter
 * and delete keys edit the name through SetName, which writes it into the row's Name and its font
 * text. The done key closes the page and gives the table back its buttons.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The name entry for a new high score: the high-score table, scrolled so the new row stays
/// above a page of letter keys, a delete key and a done key.
/// </summary>
public class Game_KeyboardEntry
{
	private const string m_Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ ";

	private Sprite m_sprPage = new Sprite();
	private Sprite m_sprDelete = new Sprite();
	private Sprite m_sprDone = new Sprite();

	private List<HotSpot> m_hspLetters = new List<HotSpot>();
	private HotSpot m_hspDelete = new HotSpot();
	private HotSpot m_hspDone = new HotSpot();

	private bool m_Showing = false;
	private int m_Row = 0;
	private string m_Name = string.Empty;

	public bool Showing { get { return m_Showing; } }

	public Game_KeyboardEntry()
	{
		// Three rows of nine keys, 90 apart.
		for (int i = 0; i < m_Letters.Length; i++)
		{
			HotSpot key = new HotSpot();
			// Key i sits in column i % 9 and row i / 9, so the 27 characters fill three rows; key
			// 10 ('K') lands at 197, 425 in the design space.
			key.AddArea(new Rect(107 + (i % 9) * 90, 335 + (i / 9) * 90, 80, 80), false);
			m_hspLetters.Add(key);
		}
		m_hspDelete.AddArea(new Rect(302, 600, 180, 60), false);
		m_hspDone.AddArea(new Rect(542, 600, 180, 60), false);

		m_sprDelete.Load("keyboard/delete.png", new Vector2(392, 630), enums._ORIGIN.Center);
		m_sprDone.Load("keyboard/done.png", new Vector2(632, 630), enums._ORIGIN.Center);
	}

	/// <summary>
	/// Opens the page for the high-score row _position from the top.
	/// </summary>
	public void ShowPage(string _page, int _position, bool _show)
	{
		Game_HighScore highScore = Game.m_pInstance.Title.HighScore;

		m_sprPage.Load("keyboard/" + _page + ".png", new Vector2(512, 470), enums._ORIGIN.Center);

		// Rows count from the end of the list: with 10 rows, _position 0 edits row 9.
		m_Row = highScore.HighScoreDataPtr.Count - 1 - _position;
		m_Name = string.Empty;
		m_Showing = _show;

		highScore.DisableBackButton = true;
		highScore.ScrollScoresUp(_position + 1);
	}

	public void Render()
	{
		if (!m_Showing)
			return;

		Game_HighScore highScore = Game.m_pInstance.Title.HighScore;
		highScore.Render();

		m_sprPage.Render(true);
		m_sprDelete.Render(true);
		m_sprDone.Render(true);

		for (int i = 0; i < Game.m_pInstance.GameController.HowManyTouches(); i++)
		{
			Game_Controller.CTouch touch = Game.m_pInstance.GameController.TouchData(i);

			// A touch counts as a press only on the frame after its lift, when the controller
			// lists it with previous state Finished.
			if (touch.m_PrevState != Game_Controller._STATE.Finished)
				continue;

			for (int key = 0; key < m_hspLetters.Count; key++)
			{
				if (m_hspLetters[key].Check(touch.m_vPosition.x, touch.m_vPosition.y, true) && m_Name.Length < highScore.CharacterValueLength)
					SetName(m_Name + m_Letters[key]);
			}

			if (m_hspDelete.Check(touch.m_vPosition.x, touch.m_vPosition.y, true) && m_Name.Length > 0)
				SetName(m_Name.Substring(0, m_Name.Length - 1));

			if (m_hspDone.Check(touch.m_vPosition.x, touch.m_vPosition.y, true) && m_Name.Length > 0)
			{
				m_Showing = false;
				highScore.Dirty();
				highScore.ScrollScoresDown();
				highScore.DisableBackButton = false;
				highScore.EnabledPlayAgainButton = true;
				Game.m_pInstance.Title.State = 1;
			}

			// Clearing drops the previous state, so later checks this frame ignore the touch, and
			// the controller removes it on a later update once its finger is no longer reported.
			touch.Clear();
		}
	}

	private void SetName(string _name)
	{
		Game_HighScore.HighScoreData row = Game.m_pInstance.Title.HighScore.HighScoreDataPtr[m_Row];

		m_Name = _name;
		row.Name = _name;
		row.FontName.Text(_name);
	}
}
