/*
 * Spawns floating score popups over hit moles and removes them once their animation ends. AddScore
 * picks an image for the score, or in BattleMode for the mole's hit points. It then attaches a
 * fade and a drift curve, adds the sprite to the front stage of the game scene and keeps it in a
 * list. Render does no drawing itself: it walks that list and deletes each popup whose curves have
 * all finished, from both its scene and the list.
 */
using UnityEngine;

public class Game_MoleScores
{
    /// <summary>
    /// Pairs a popup sprite with the scene it was added to, so Render can remove it from that same
    /// scene later.
    /// </summary>
    public class Score
    {
        public Sprite m_Graphic = new Sprite();
        public Scene2D m_Scene  = null;
    }

    private System.Collections.Generic.List<Score> m_Score = new System.Collections.Generic.List<Score>();
    
    //*************************************************************
    public void Initialise()
    {
    }///

    /// <summary>
    /// Only the exact values ±5, 10, 15, 20, 25, 50, 75 and 100 have their own images. Any other
    /// score, such as 30 or 0, falls back to the +5 image.
    /// </summary>
    private string ResourceFromScore( int _score )
    {
        if( _score == 5 )      return "hud/plus5.png";
        if( _score == 10 )     return "hud/plus10.png";
        if( _score == 15 )     return "hud/plus15.png";
        if( _score == 20 )     return "hud/plus20.png";
        if( _score == 25 )     return "hud/plus25.png";
        if( _score == 50 )     return "hud/plus50.png";
        if( _score == 75 )     return "hud/plus75.png";
        if( _score == 100 )    return "hud/plus100.png";
        if( _score == -5 )     return "hud/negative5.png";
        if( _score == -10 )    return "hud/negative10.png";
        if( _score == -15 )    return "hud/negative15.png";
        if( _score == -20 )    return "hud/negative20.png";
        if( _score == -25 )    return "hud/negative25.png";
        if( _score == -50 )    return "hud/negative50.png";
        if( _score == -75 )    return "hud/negative75.png";
        if( _score == -100 )   return "hud/negative100.png";

        return "hud/plus5.png";
    }///

    private string ResourceFromHitpoints( Game_MainGame.MoleData _mole )
    {
        // A mole counts as a penalty if it carries a white flag or its name contains "medic" in
        // any letter case. The image then shows hit points 1 to 5 as plus or negative. Any other
        // hit point value gets the +1 image, even for a penalty.
        bool bNegative = false;
        
        if( _mole.DoWehaveWhiteFlag ) bNegative = true;
        if( _mole.MolePtr.Name.IndexOf( "medic", System.StringComparison.OrdinalIgnoreCase ) != -1 ) bNegative = true;
        
        if( !bNegative )
        {
            if( _mole.MolePtr.HitPoints == 1 ) return "hud/2p_plus1.png";
            if( _mole.MolePtr.HitPoints == 2 ) return "hud/2p_plus2.png";
            if( _mole.MolePtr.HitPoints == 3 ) return "hud/2p_plus3.png";
            if( _mole.MolePtr.HitPoints == 4 ) return "hud/2p_plus4.png";
            if( _mole.MolePtr.HitPoints == 5 ) return "hud/2p_plus5.png";
        }
        else
        {
            if( _mole.MolePtr.HitPoints == 1 ) return "hud/2p_neg1.png";
            if( _mole.MolePtr.HitPoints == 2 ) return "hud/2p_neg2.png";
            if( _mole.MolePtr.HitPoints == 3 ) return "hud/2p_neg3.png";
            if( _mole.MolePtr.HitPoints == 4 ) return "hud/2p_neg4.png";
            if( _mole.MolePtr.HitPoints == 5 ) return "hud/2p_neg5.png";
        }

        return "hud/2p_plus1.png";
    }///
    
    //*************************************************************
    public void AddScore( Game_MainGame.MoleData _mole, int _score, Vector2 _position, float _scale )
    {
        // Lifts the popup above the mole by 415 units scaled to the mole, for example 207.5 at
        // scale 0.5. In BattleMode this point is replaced below by the hat position.
        _position.y -= (415.0f * _scale);
        
        Graph.CLinear fade = new Graph.CLinear();
        Graph.CLinear position = new Graph.CLinear();
        
        
        // Fade rises to 0.5 by key 250, holds until 550 and reaches 0 at 800. The drift curve also
        // ends at 800, so both run out together.
        fade.Add( new Vector4( 0, 0, 0, 0 ), System.Convert.ToDouble( 0 ) );
        fade.Add( new Vector4( 0.5f, 0, 0, 0 ), System.Convert.ToDouble( 250 ) );
        fade.Add( new Vector4( 0.5f, 0, 0, 0 ), System.Convert.ToDouble( 550 ) );
        fade.Add( new Vector4( 0, 0, 0, 0 ), System.Convert.ToDouble( 800 ) );
        fade.DeleteWhenFinished = true;
        fade.Loopable = false;
        
        if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
        {
            // In BattleMode the popup drifts sideways from 50 to 250 width-scaled units. Moles
            // with ID below 8 drift toward negative x and the rest toward positive x, matching the
            // 270 or 90 degree rotation set below. Other modes drift from -40 to -140 in y.
            if( _mole.ID < 8 )
            {
                position.Add( new Vector4( -50.0f * Util.WidthDiv(), 0, 0, 0 ), System.Convert.ToDouble( 0 ) );
                position.Add( new Vector4( -250.0f * Util.WidthDiv(), 0, 0, 0 ), System.Convert.ToDouble( 800 ) );
            }
            else
            {
                position.Add( new Vector4( 50.0f * Util.WidthDiv(), 0, 0, 0 ), System.Convert.ToDouble( 0 ) );
                position.Add( new Vector4( 250.0f * Util.WidthDiv(), 0, 0, 0 ), System.Convert.ToDouble( 800 ) );
            }
        }
        else
        {
            position.Add( new Vector4( 0, -40, 0, 0 ), System.Convert.ToDouble( 0 ) );
            position.Add( new Vector4( 0, -140, 0, 0 ), System.Convert.ToDouble( 800 ) );
        }
        
        
        position.DeleteWhenFinished = true;
        position.Loopable = false;

        Score score = new Score();

        // -999 is treated here as an extra life, so that image is shown instead of a score.
        if( _score != -999 )
        {
            if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
                score.m_Graphic.Load( ResourceFromHitpoints(_mole), _position, enums._ORIGIN.Center );
            else
                score.m_Graphic.Load( ResourceFromScore( _score ), _position, enums._ORIGIN.Center );
        }else
        {
            score.m_Graphic.Load( "hud/extralife.png", _position, enums._ORIGIN.Center );
        }

        if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
        {
            // BattleMode places the popup on the mole's hat instead of at the lifted point
            // computed above, and turns off the scaling calculation.
            _position = _mole.HatGraphic.CompletePosition();
            score.m_Graphic.Position = _position;
            score.m_Graphic.IgnoreScalingCalc = true;
        }
        else
        {
            score.m_Graphic.IgnoreScalingCalc = false;
        }
        
        score.m_Graphic.Scale = 1.25f;

        if (Game.m_pInstance.MainGame.GameType == Game_MainGame._GAMETYPE.BattleMode)
        {
            if (_mole.ID < 8)
            {
                score.m_Graphic.m_RotationOffset = 270f;
            }else
            {
                score.m_Graphic.m_RotationOffset = 90f;
            }
        }else
        {
            score.m_Graphic.m_RotationOffset = 0f;
        }
        
        // Clearing existing animations leaves only the fade and drift curves on the new sprite, so
        // its AnimCount reflects just these two.
        score.m_Graphic.DeleteAnims();
        score.m_Graphic.Add( enums._TRANSFORM.Fade, fade );
        score.m_Graphic.Add( enums._TRANSFORM.Position, position );

        m_Score.Add( score );

        // Layer is 0 here, so the popup goes to the front stage and that scene is recorded for
        // later removal.
        int Layer = 0;
        switch( Layer )
        {
            case 0: Game.m_pInstance.MainGame.GameSceneRendering.AddToFrontStage( score.m_Graphic ); score.m_Scene = Game.m_pInstance.MainGame.GameSceneRendering.FrontStage; break;
            case 1: Game.m_pInstance.MainGame.GameSceneRendering.AddToMidStage( score.m_Graphic ); score.m_Scene = Game.m_pInstance.MainGame.GameSceneRendering.MidStage; break;
            case 2: Game.m_pInstance.MainGame.GameSceneRendering.AddToBackStage( score.m_Graphic ); score.m_Scene = Game.m_pInstance.MainGame.GameSceneRendering.BackStage; break;
        }
    }///

    //*************************************************************
    public void Render()
    {
        Scene2D.Item theItem = null;

        // Iterating from the end lets entries be removed mid-loop without skipping the one after.
        for( int a=m_Score.Count-1; a > -1; a-- )
        {
            // A finished popup is taken out of its scene's item list as well as this list, so it
            // is no longer held by the scene and is not checked again.
            if( m_Score[a].m_Graphic.AnimCount == 0 )
            {
                theItem = m_Score[a].m_Scene.Find( m_Score[a].m_Graphic );
                m_Score[a].m_Scene.Items.Remove( theItem );

                m_Score.Remove( m_Score[a] );
            }
        }

      
    }///
}
