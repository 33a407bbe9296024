/*
 * Shows the level-failed banner as a one-shot animation, then flags itself finished. The banner
 * fades in to half opacity, holds, fades out and grows from 1.0 to 1.5 scale. Initialise loads the
 * centred sprite, Start attaches fresh curves and enables it, and Render draws it each frame until
 * the sprite has no animations left. BattleMode skips the banner in both Start and Render, marking
 * it finished immediately.
 */
using UnityEngine;

public class Game_LevelFailed
{
    //*************************************************************
    bool m_Enabled      = false;
    bool m_AnimFinished = false;

    Sprite m_sprFailed  = new Sprite();

    //*************************************************************
    public bool Enabled{ 
            get{ return m_Enabled; }
            set{ m_Enabled = value; }
    }///

    public bool AnimFinished{ 
        get{ return m_AnimFinished; }
        set{ m_AnimFinished = value; }
    }///

    /// <summary>
    /// Mirrors Enabled, so it reads true only while the banner is running, not after it ends.
    /// </summary>
    public bool CompleteAnimStarted{
        get{
            return m_Enabled;
        }
    }///
    
    //*************************************************************
    public void Initialise()
    {
        m_sprFailed.Load( "hud/levelfailed.png",
                             new Vector2( Game.m_pInstance.m_fDesignedWidth/2, 
                                          Game.m_pInstance.m_fDesignedHeight/2 ),
                             enums._ORIGIN.Center );
    }///


    //*************************************************************
    public void Start()
    {
        if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
        {
            Enabled = false;
            AnimFinished = true;
            return;
        }
        
        Enabled = true;
        AnimFinished = false;

        // Both curves hold their first value until this small offset. The fade peaks at 0.5
        // between keys 100 and 500 and returns to 0 at 1000, when the scale also reaches 1.5.
        float fWait = 0.001f;

        Graph.CLinear fade = new Graph.CLinear();
        fade.Add( new Vector4( 0, 0, 0, 0 ), System.Convert.ToDouble( 0 ) );
        fade.Add( new Vector4( 0, 0, 0, 0 ), System.Convert.ToDouble( fWait ) );
        fade.Add( new Vector4( 0.5f, 0, 0, 0 ), System.Convert.ToDouble( 100 + fWait ) );
        fade.Add( new Vector4( 0.5f, 0, 0, 0 ), System.Convert.ToDouble( 500 + fWait ) );
        fade.Add( new Vector4( 0, 0, 0, 0 ), System.Convert.ToDouble( 1000 + fWait ) );
        fade.DeleteWhenFinished = true;
        fade.Loopable = false;
        m_sprFailed.Add( enums._TRANSFORM.Fade, fade );

        Graph.CLinear _TheScale = new Graph.CLinear();
        _TheScale.Add( new Vector4( 1.0f, 0, 0, 0 ),  System.Convert.ToDouble( 0 ) );
        _TheScale.Add( new Vector4( 1.0f, 0, 0, 0 ),  System.Convert.ToDouble( fWait ) );
        _TheScale.Add( new Vector4( 1.5f, 0, 0, 0 ),  System.Convert.ToDouble( 1000 + fWait ) );
        _TheScale.DeleteWhenFinished = true;
        _TheScale.Loopable = false;
        m_sprFailed.Add( enums._TRANSFORM.Scale, _TheScale );
    }///

    //*************************************************************
    public void Render()
    {
        if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
        {
            Enabled = false;
            AnimFinished = true;
            return;
        }
        
        if( m_Enabled == true )
        {         
            m_sprFailed.Render( true );

            // Once the non-looping curves have run out, AnimFinished is set for callers waiting
            // for the end of the sequence. With Enabled cleared, Render does nothing more until
            // Start is called again.
            if( m_sprFailed.AnimCount == 0 )
            {
                Enabled = false;
                AnimFinished = true;
            }
        }
    }///
}
