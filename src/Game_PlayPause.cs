/*
 * Provides the in-game pause toggle and the quit button shown while paused. Process reads every
 * touch each frame: a tap in the circle flips IsPaused. A tap in the quit area while paused saves
 * resume progress, shows an ad and sends the main game to its QuitGame state. Render draws the
 * background plus either the paused pair of images or the running image. Both do nothing in
 * BattleMode.
 */
using UnityEngine;

public class Game_PlayPause
{
    /// <summary>
    /// Debounce timer: a toggle sets it to 0.2, and it is counted down by the frame tick and
    /// clamped at 0, so one press cannot flip the pause state twice in quick succession.
    /// </summary>
    float m_ClickTimer = 0.0f;
    bool m_Pause = false;

    Sprite m_sprBackground = new Sprite();
    Sprite m_sprPlay       = new Sprite();
    Sprite m_sprPause      = new Sprite();
    Sprite m_sprQuit       = new Sprite();

    HotSpot m_Click       = new HotSpot();
    HotSpot m_Quit        = new HotSpot();

    //*************************************************************
    public bool IsPaused
    {
        get{ return m_Pause; }
        set{ m_Pause = value; }
    }///
    
    //*************************************************************
    public void Initialise()
    {
        m_sprBackground.Load( "hud/pauseplay_background.png", new Vector2(70, 150), enums._ORIGIN.Center );
        // m_sprPause holds play.png and is drawn while paused; m_sprPlay holds pause.png and is
        // drawn while running.
        m_sprPause.Load( "hud/play.png", new Vector2(65, 150), enums._ORIGIN.Center );
        m_sprPlay.Load( "hud/pause.png", new Vector2(65, 150), enums._ORIGIN.Center );
        m_sprQuit.Load( "hud/pausequit.png", new Vector2(65, 262), enums._ORIGIN.Center );

        // The hit areas sit on the sprites. The toggle is a radius-50 circle at (65,150). The quit
        // area is a rectangle spanning x 24 to 105 and y 236 to 300, around the quit image at
        // (65,262).
        m_Click.AddCircle( 65, 150, 50 );
        m_Quit.AddArea( new Rect( 24, 236, 81, 64 ), false );
    }///

    //*************************************************************
    public void Process()
    {
        if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode) return;
        m_ClickTimer -= Game.m_pInstance.ActualFrameTick;
        if( m_ClickTimer <= 0 ) m_ClickTimer = 0;

        Game_Controller.CTouch theTouch = null;
        
        for( int a=0; a < Game.m_pInstance.GameController.HowManyTouches(); a++ )
        {
            theTouch = Game.m_pInstance.GameController.TouchData( a );

            // Once a toggle sets the timer, later touches in the same frame are ignored as well.
            if( m_ClickTimer <= 0 )
            {
                if( m_Click.Check( theTouch.m_vPosition.x, theTouch.m_vPosition.y, true ) )
                {
                    if( IsPaused == true )
                    {
                        IsPaused = false;
                    }else
                    {
                        IsPaused = true;
                    }

                    m_ClickTimer = 0.2f;
                }

                if( m_Quit.Check( theTouch.m_vPosition.x, theTouch.m_vPosition.y, true ) )
                {
                    // Quit only acts while paused, when its button is drawn. The level, score and
                    // defender lives are saved before the moles are forced off and the state
                    // changes.
                    if( IsPaused == true )
                    {
                        // Saving prefs for resumption later.
                        PlayerPrefs.SetInt( "ResumeLevel", Game.m_pInstance.MainGame.GameDetails.Level );
                        PlayerPrefs.SetInt( "ResumeScore", Game.m_pInstance.MainGame.GameDetails.Score );
                        PlayerPrefs.SetInt( "ResumeLives", Game.m_pInstance.MainGame.GameDetails.LivesDefender );
                        PlayerPrefs.Save();
                        Debug.Log("Adlooper show interstial ad after game quit in Game_PlayPause");
                        AdLooperAndroid.showAd("quit_game_play", 10);

                        Game.m_pInstance.MainGame.ForceMolesOff( true );
                        Game.m_pInstance.MainGame.State = Game_MainGame._MAINGAME.QuitGame;
                        Game.m_pInstance.MainGame.RemoveMolesFromLevel();
                    }
                }
            }
        }
    }///
    
    //*************************************************************
    public void Render()
    {
        if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode) return;
        m_sprBackground.Render( true );

        if( IsPaused == true )
        {
            m_sprPause.Render( true );
            m_sprQuit.Render( true );
        }else
        {
            m_sprPlay.Render( true );
        }
    }///
}
