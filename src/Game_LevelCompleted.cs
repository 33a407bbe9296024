/*
 * Shows the level-completed banner as a timed fade-and-grow animation and reports when it has
 * finished. Initialise loads the centred sprite once. Start arms it by setting Enabled, clearing
 * AnimFinished and attaching fresh fade and scale curves. Render then draws it each frame until
 * the sprite's AnimCount reaches zero, and at that point clears Enabled and sets AnimFinished.
 * Callers can poll AnimFinished or CompleteAnimStarted to decide what comes next. In BattleMode,
 * Render never draws the banner and reports it finished on its first call.
 */
using UnityEngine;

public class Game_LevelCompleted
{
    //*************************************************************
    bool m_Enabled      = false;
    bool m_AnimFinished = false;

    Sprite m_sprCompleted  = new Sprite();

    //*************************************************************
    public bool Enabled
    {
        get{ return m_Enabled; }
        set{ m_Enabled = value; }
    }///

    public bool AnimFinished
    {
        get{ return m_AnimFinished; }
        set{ m_AnimFinished = value; }
    }///

    /// <summary>
    /// Mirrors Enabled, so it is true from Start until Render sees the animations end, and false
    /// again after completion.
    /// </summary>
    public bool CompleteAnimStarted
    {
        get
        {
            return m_Enabled;
        }
    }///
    
    //*************************************************************
    public void Initialise()
    {
        m_sprCompleted.Load( "hud/levelcompleted.png",
                             new Vector2( Game.m_pInstance.m_fDesignedWidth/2, 
                                          Game.m_pInstance.m_fDesignedHeight/2 ),
                             enums._ORIGIN.Center );
    }///


    //*************************************************************
    public void Start()
    {
        m_Enabled      = true;
        m_AnimFinished = false;

        // The first two keys of each curve hold the starting value, so the real ramp begins just
        // after this tiny offset rather than at time zero.
        float fWait = 0.001f;

        Graph.CLinear _fade = new Graph.CLinear();
        // Fade keys: 0 until fWait, up to 0.5 by 100, held at 0.5 until 500, then back to 0 at
        // 1000. The curve is non-looping so the animation can run out.
        _fade.Add( new Vector4( 0, 0, 0, 0 ), System.Convert.ToDouble( 0 ) );
        _fade.Add( new Vector4( 0, 0, 0, 0 ), System.Convert.ToDouble( fWait ) );
        _fade.Add( new Vector4( 0.5f, 0, 0, 0 ), System.Convert.ToDouble( 100 + fWait ) );
        _fade.Add( new Vector4( 0.5f, 0, 0, 0 ), System.Convert.ToDouble( 500 + fWait ) );
        _fade.Add( new Vector4( 0, 0, 0, 0 ), System.Convert.ToDouble( 1000 + fWait ) );
        _fade.DeleteWhenFinished = true;
        _fade.Loopable = false;
        m_sprCompleted.Add( enums._TRANSFORM.Fade, _fade );

        if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
        {
            // BattleMode grows from 0.5 to 0.9 and sets IgnoreScalingCalc. Other modes grow from
            // 1.0 to 1.5 with normal scaling. Both end at the same time key as the fade.
            Graph.CLinear _TheScale = new Graph.CLinear();
            _TheScale.Add( new Vector4( 0.5f, 0, 0, 0 ),  System.Convert.ToDouble( 0 ) );
            _TheScale.Add( new Vector4( 0.5f, 0, 0, 0 ),  System.Convert.ToDouble( fWait ) );
            _TheScale.Add( new Vector4( 0.9f, 0, 0, 0 ),  System.Convert.ToDouble( 1000 + fWait ) );
            _TheScale.DeleteWhenFinished = true;
            _TheScale.Loopable = false;
            m_sprCompleted.Add( enums._TRANSFORM.Scale, _TheScale );
            m_sprCompleted.IgnoreScalingCalc = true;
        }
        else
        {
            Graph.CLinear _TheScale = new Graph.CLinear();
            _TheScale.Add( new Vector4( 1.0f, 0, 0, 0 ),  System.Convert.ToDouble( 0 ) );
            _TheScale.Add( new Vector4( 1.0f, 0, 0, 0 ),  System.Convert.ToDouble( fWait ) );
            _TheScale.Add( new Vector4( 1.5f, 0, 0, 0 ),  System.Convert.ToDouble( 1000 + fWait ) );
            _TheScale.DeleteWhenFinished = true;
            _TheScale.Loopable = false;
            m_sprCompleted.Add( enums._TRANSFORM.Scale, _TheScale );
            m_sprCompleted.IgnoreScalingCalc = false;
        }
        
    }///

    //*************************************************************
    public void Render()
    {
        // BattleMode skips drawing entirely and signals completion at once, so callers waiting on
        // AnimFinished are not held up in that mode.
        if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
        {
            Enabled = false;
            AnimFinished = true;
            return;
        }
        
        if( m_Enabled == true )
        {         
            if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
            {
                float fX = 780.0f * Util.WidthDiv();
                float fY = Screen.height / 2.0f;

                m_sprCompleted.Position = new Vector2( fX, fY );
                m_sprCompleted.m_RotationOffset = 270f;
                m_sprCompleted.Render( true );

                fX = 244.0f * Util.WidthDiv();

                m_sprCompleted.Position = new Vector2( fX, fY );
                m_sprCompleted.m_RotationOffset = 90f;
                m_sprCompleted.Render( true );
            }
            else
            {
                m_sprCompleted.Render( true );
            }

            // Completion is detected by the attached curves running out, which for these
            // non-looping curves happens once their last key has passed.
            if( m_sprCompleted.AnimCount == 0 )
            {
                Enabled = false;
                AnimFinished = true;
            }
        }
    }///
}
