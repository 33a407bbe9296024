/*
 * Plays a one-shot overlay at the centre of the designed screen: the game-over graphic in single
 * player, a win graphic in other modes. Start loads the graphic and attaches fade and scale
 * graphs. Render draws it and, once the sprite has no animations left, disables itself and raises
 * AnimFinished for Game_Details to read.
 */
using UnityEngine;

public class Game_GameOver
{
	bool	m_Enabled;
	bool	m_AnimFinished;
	
	Sprite	m_sprGameOver = new Sprite();
	
	public bool	Enabled			{ set { m_Enabled = value; } get { return m_Enabled; } }
	public bool AnimFinished	{ set { m_AnimFinished = value; } get { return m_AnimFinished; } }
	public bool	CompleteAnimStarted	{ get { return m_Enabled; } }
	
	public void Initialise()
	{
		m_sprGameOver.Load( "hud/gameover.png", new Vector2( Game.m_pInstance.m_fDesignedWidth / 2.0f, Game.m_pInstance.m_fDesignedHeight / 2.0f ), enums._ORIGIN.Center );
	}
	
	public void Start()
	{
		m_Enabled = true;
		m_AnimFinished = false;
		
		// Offset adds a duplicate key just after 0, holding the start value at time 0.
		float Offset = 0.001f;

		if ( (int)Game.m_pInstance.MainGame.GameType != (int)Game_MainGame._GAMETYPE.SinglePlayer )
			m_sprGameOver.Load("battlemode/green_youwin.png", new Vector2( Game.m_pInstance.m_fDesignedWidth / 2.0f, Game.m_pInstance.m_fDesignedHeight / 2.0f ), enums._ORIGIN.Center );
		else
			m_sprGameOver.Load("hud/gameover.png", new Vector2( Game.m_pInstance.m_fDesignedWidth / 2.0f, Game.m_pInstance.m_fDesignedHeight / 2.0f ), enums._ORIGIN.Center );
		
		// Alpha goes from 0, up to 0.5 by 250, holds to 500, and falls back to 0 by 1000.
		Graph.CLinear TempGraph = new Graph.CLinear();
		TempGraph.Add( new Vector4( 0.0f, 0.0f, 0.0f, 0.0f ), 0.0f );
		TempGraph.Add( new Vector4( 0.0f, 0.0f, 0.0f, 0.0f ), 0.0f+Offset );
		TempGraph.Add( new Vector4( 0.5f, 0.0f, 0.0f, 0.0f ), 250.0f + Offset );
		TempGraph.Add( new Vector4( (1.0f / 2.0f), 0.0f, 0.0f, 0.0f ), 500.0f + Offset );
		TempGraph.Add( new Vector4( 0.0f, 0.0f, 0.0f, 0.0f ), 1000.0f + Offset );
		TempGraph.DeleteWhenFinished = true;
		TempGraph.Loopable = false;
		
		m_sprGameOver.Add( enums._TRANSFORM.Fade, TempGraph );
		
		Graph.CLinear TempGraph1 = new Graph.CLinear();
		TempGraph1.Add( new Vector4( 1.0f, 0.0f, 0.0f, 0.0f ), 0.0f );
		TempGraph1.Add( new Vector4( 1.0f, 0.0f, 0.0f, 0.0f ), 0.0f+Offset );
		// Scale doubles from 1 to 2 over 1000.
		TempGraph1.Add( new Vector4( (1.0f / 1.0f) + 1.0f, 0.0f, 0.0f, 0.0f ), 1000.0f + Offset );
		TempGraph1.DeleteWhenFinished = true;
		TempGraph1.Loopable = false;

		m_sprGameOver.Add( enums._TRANSFORM.Scale, TempGraph1 );
	}
	
	public void Render()
	{
		if ( m_Enabled )
		{
			m_sprGameOver.Render( true );
			
			// Both graphs delete themselves when finished, so an AnimCount of 0 marks the end of
			// the overlay.
			if ( m_sprGameOver.AnimCount == 0 )
			{
				Enabled = false;
				AnimFinished = true;
			}
		}
	}
};
