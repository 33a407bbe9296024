/*
 * Builds and draws the layered scenery: three sprite scenes for back, mid and front, each followed
 * by its own particle emitters, with backdrop sprites drawn first and an overlay scene last.
 * Initialise must run before Render; it sets up all eight emitters and loads the cover sprites for
 * the game type, adding them to the stages. Other code can add sprites to a stage through the
 * AddTo methods and empty all three stages with RemoveFromStage. InitFingerParticleSystem picks
 * one emitter by index, gives it a smoke or star look and resets it.
 */
using UnityEngine;

public class Game_SceneRendering
{
    #region Private Variables

    private Scene2D m_BackStage = new Scene2D();      // Scene rendered to screen
    private Scene2D m_MidStage = new Scene2D();       // Scene rendered to screen
    private Scene2D m_FrontStage = new Scene2D();         // Scene rendered to screen
    /// <summary>
    /// Rendered after everything else, so anything placed in it draws above all stages and
    /// emitters.
    /// </summary>
    private Scene2D m_OverlayScene = new Scene2D();   // Scene rendered to screen

    /// <summary>
    /// The unsuffixed sprites are loaded in every game type that Initialise handles; the sprites
    /// ending in 2 are used only in BattleMode.
    /// </summary>
    private Sprite m_sprFrontHoleCover = new Sprite();
    private Sprite m_sprFrontHoleCover2 = new Sprite();

    private Sprite m_sprMidHoleCover = new Sprite();
    private Sprite m_sprMidHoleCover2 = new Sprite();

    private Sprite m_sprBackHoleCover = new Sprite();
    private Sprite m_sprBackHoleCover2 = new Sprite();

    /// <summary>
    /// Backdrop sprites are never added to a stage; Render draws them directly, before any stage.
    /// </summary>
    private Sprite m_sprBackHoleBehind = new Sprite();
    private Sprite m_sprBackHoleBehind2 = new Sprite();

    /// <summary>
    /// Each group is rendered right after its stage, so its particles sit above that stage's covers
    /// and below the next stage.
    /// </summary>
    private UIParticleSystem m_BackHole1 = new UIParticleSystem();
    private UIParticleSystem m_BackHole2 = new UIParticleSystem();
    private UIParticleSystem m_BackHole3 = new UIParticleSystem();

    private UIParticleSystem m_MidHole1 = new UIParticleSystem();
    private UIParticleSystem m_MidHole2 = new UIParticleSystem();

    private UIParticleSystem m_FrontHole1 = new UIParticleSystem();
    private UIParticleSystem m_FrontHole2 = new UIParticleSystem();
    private UIParticleSystem m_FrontHole3 = new UIParticleSystem();
    #endregion

    public Scene2D BackStage
    {
        get
        {
            return m_BackStage;
        }
    }
    public Scene2D MidStage
    {
        get
        {
            return m_MidStage;
        }
    }
    public Scene2D FrontStage
    {
        get
        {
            return m_FrontStage;
        }
    }

    /// <summary>
    /// Emitters are set up whatever the game type, but a game type other than the three cases below
    /// loads no scenery sprites.
    /// </summary>
    public void Initialise(Game_Data _gamedata, Game_MainGame._GAMETYPE _gametype)
    {
        InitialiseSmokeParticles();

        switch (_gametype)
        {
            case Game_MainGame._GAMETYPE.SinglePlayer:
            case Game_MainGame._GAMETYPE.MultiPlayerNetwork:
                // Scenery entries are looked up by name only in the first texture pack.
                LoadScenarySection(ref m_sprFrontHoleCover, _gamedata.TexturePackList[0].FindScenaryType("FrontSingle"), false);
                LoadScenarySection(ref m_sprMidHoleCover, _gamedata.TexturePackList[0].FindScenaryType("MidSingle"), false);
                LoadScenarySection(ref m_sprBackHoleCover, _gamedata.TexturePackList[0].FindScenaryType("BackSingle"), false);
                LoadScenarySection(ref m_sprBackHoleBehind, _gamedata.TexturePackList[0].FindScenaryType("HudSingle"), false);

                // Add backdrops for 'SceneRendering'
                m_BackStage.Add(m_sprBackHoleCover);
                m_MidStage.Add(m_sprMidHoleCover);
                m_FrontStage.Add(m_sprFrontHoleCover);

                // Here the sprites keep the Sprite's own scaling; BattleMode instead scales by
                // hand in UpdatePositionFromDisplay, which sets this flag to true.
                m_sprFrontHoleCover.IgnoreScalingCalc = false;
                m_sprMidHoleCover.IgnoreScalingCalc = false;
                m_sprBackHoleCover.IgnoreScalingCalc = false;
                m_sprBackHoleBehind.IgnoreScalingCalc = false;
                break;

            case Game_MainGame._GAMETYPE.BattleMode:
                LoadScenarySection(ref m_sprFrontHoleCover, _gamedata.TexturePackList[0].FindScenaryType("Front1Single"), true);
                LoadScenarySection(ref m_sprMidHoleCover, _gamedata.TexturePackList[0].FindScenaryType("Mid1Single"), true);
                LoadScenarySection(ref m_sprBackHoleCover, _gamedata.TexturePackList[0].FindScenaryType("Back1Single"), true);
                LoadScenarySection(ref m_sprBackHoleBehind, _gamedata.TexturePackList[0].FindScenaryType("Hud1Single"), true);

                LoadScenarySection(ref m_sprFrontHoleCover2, _gamedata.TexturePackList[0].FindScenaryType("Front2Single"), true);
                LoadScenarySection(ref m_sprMidHoleCover2, _gamedata.TexturePackList[0].FindScenaryType("Mid2Single"), true);
                LoadScenarySection(ref m_sprBackHoleCover2, _gamedata.TexturePackList[0].FindScenaryType("Back2Single"), true);
                LoadScenarySection(ref m_sprBackHoleBehind2, _gamedata.TexturePackList[0].FindScenaryType("Hud2Single"), true);

                // Add backdrops for 'SceneRendering'
                m_BackStage.Add(m_sprBackHoleCover);
                m_BackStage.Add(m_sprBackHoleCover2);
                m_MidStage.Add(m_sprMidHoleCover);
                m_MidStage.Add(m_sprMidHoleCover2);
                m_FrontStage.Add(m_sprFrontHoleCover);
                m_FrontStage.Add(m_sprFrontHoleCover2);

                // These are scale factors against a 1024x768 layout. The float cast keeps, for
                // example, 800/1024 at 0.78 instead of integer 0, and a 2048x1536 screen gives 2
                // and 2.
                float s1 = (float)Screen.width / 1024;
                float s2 = (float)Screen.height / 768;

                UpdatePositionFromDisplay(ref m_sprFrontHoleCover, s1, s2);
                UpdatePositionFromDisplay(ref m_sprMidHoleCover, s1, s2);
                UpdatePositionFromDisplay(ref m_sprBackHoleCover, s1, s2);
                UpdatePositionFromDisplay(ref m_sprBackHoleBehind, s1, s2);
                UpdatePositionFromDisplay(ref m_sprFrontHoleCover2, s1, s2);
                UpdatePositionFromDisplay(ref m_sprMidHoleCover2, s1, s2);
                UpdatePositionFromDisplay(ref m_sprBackHoleCover2, s1, s2);
                UpdatePositionFromDisplay(ref m_sprBackHoleBehind2, s1, s2);
                break;
        }
    }

    /// <summary>
    /// Rescales a sprite by hand and sets IgnoreScalingCalc first. The x position is multiplied by
    /// the width factor, while the y position is forced to the vertical screen centre. Size uses
    /// the factors crossed: for example, on 1280x720 (1.25, 0.9375) a 100x40 sprite becomes
    /// 93.75x50.
    /// </summary>
    private void UpdatePositionFromDisplay(ref Sprite _sprite, float _widthscale, float _heightscale)
    {
        _sprite.IgnoreScalingCalc = true;

        Vector2 s = _sprite.Position;
        Vector2 w = _sprite.Size;

        s.x *= _widthscale;
        s.y = Screen.height / 2f;
        _sprite.Position = s;

        w.x *= _heightscale;
        w.y *= _widthscale;
        _sprite.Size = w;
    }

    /// <summary>
    /// Loads the sprite centred on the pack entry's position and applies its rotation. A size x of
    /// -1 leaves whatever size Load produced; any other value overwrites the size.
    /// </summary>
    private void LoadScenarySection(ref Sprite _sprite, Game_Data.TexturePackData _scenary, bool _rescale)
    {
        _sprite.Load(_scenary.Filename, _scenary.Position, enums._ORIGIN.Center);
        _sprite.m_RotationOffset = _scenary.Rotation;

        if (_scenary.Size.x != -1)
            _sprite.Size = _scenary.Size;
    }

    /// <summary>
    /// The check compares references, so the same sprite instance appears at most once in the stage
    /// and is drawn once. A different sprite with identical content is still added, and the scan
    /// grows with the child count.
    /// </summary>
    public void AddToBackStage(Sprite _sprite)
    {
        // No duplicates!
        for (int iPos = 0; iPos < m_BackStage.Children.Count; iPos++)
        {
            if (m_BackStage.Children[iPos] == _sprite)
            {
                return;
            }
        }

        m_BackStage.Add(_sprite);
    }
    /// <summary>
    /// Same reference check as AddToBackStage, applied to the mid stage.
    /// </summary>
    public void AddToMidStage(Sprite _sprite)
    {
        // No duplicates!
        for (int iPos = 0; iPos < m_MidStage.Children.Count; iPos++)
        {
            if (m_MidStage.Children[iPos] == _sprite)
            {
                return;
            }
        }

        m_MidStage.Add(_sprite);
    }
    /// <summary>
    /// Same reference check as AddToBackStage, applied to the front stage.
    /// </summary>
    public void AddToFrontStage(Sprite _sprite)
    {
        // No duplicates!
        for (int iPos = 0; iPos < m_FrontStage.Children.Count; iPos++)
        {
            if (m_FrontStage.Children[iPos] == _sprite)
            {
                return;
            }
        }

        m_FrontStage.Add(_sprite);
    }
    /// <summary>
    /// Also removes the cover sprites that Initialise added, since they live in these scenes.
    /// Emitters, backdrops and the overlay are untouched, so Render keeps drawing them.
    /// </summary>
    public void RemoveFromStage()
    {
        m_BackStage.Items.Clear();
        m_MidStage.Items.Clear();
        m_FrontStage.Items.Clear();
    }

    public void Render()
    {
        // Backdrops go first so that every stage and emitter draws over them; BattleMode has two.
        switch (Game.m_pInstance.MainGame.GameType)
        {
            case Game_MainGame._GAMETYPE.SinglePlayer:
            case Game_MainGame._GAMETYPE.MultiPlayerNetwork:
                m_sprBackHoleBehind.Render(true);
                break;
            case Game_MainGame._GAMETYPE.BattleMode:
                m_sprBackHoleBehind.Render(true);
                m_sprBackHoleBehind2.Render(true);
                break;
        }

        // The call order here is the depth order: back, mid and front, each followed by its
        // emitters, with the overlay last. Reordering these calls changes what overlaps what.
        m_BackStage.Render(true);
        m_BackHole1.Render(true);
        m_BackHole2.Render(true);
        m_BackHole3.Render(true);
        m_MidStage.Render(true);
        m_MidHole1.Render(true);
        m_MidHole2.Render(true);
        m_FrontStage.Render(true);
        m_FrontHole1.Render(true);
        m_FrontHole2.Render(true);
        m_FrontHole3.Render(true);
        m_OverlayScene.Render(true);
    }

    #region Scenery Effects

    /// <summary>
    /// Positions are in the 1024x768 layout: three back holes at y 389, two mid holes at 490 and
    /// three front holes at 638, with the front holes at x 178, 512 and 850.
    /// </summary>
    public void InitialiseSmokeParticles()
    {
        InitialiseSystem(m_BackHole1, new Vector2(226, 389));
        InitialiseSystem(m_BackHole2, new Vector2(514, 389));
        InitialiseSystem(m_BackHole3, new Vector2(808, 389));

        InitialiseSystem(m_MidHole1, new Vector2(362, 490));
        InitialiseSystem(m_MidHole2, new Vector2(670, 490));

        InitialiseSystem(m_FrontHole1, new Vector2(178, 638));
        InitialiseSystem(m_FrontHole2, new Vector2(512, 638));
        InitialiseSystem(m_FrontHole3, new Vector2(850, 638));
    }

    private void InitialiseSystem(UIParticleSystem _system, Vector2 _position)
    {
        _system.Position = _position;

        // Every emitter starts with the smoke settings until InitFingerParticleSystem chooses
        // otherwise.
        SetGunSystemData(_system);
    }


    /// <summary>
    /// Configures a non-looping burst of 10 smoke particles, each with a life from 0.5 to 0.8 and a
    /// direction of x -75..75 and y -100..25. Alpha rises to 0.3 by curve time 0.16, holds until
    /// 0.6, then falls to 0. Scale goes from 0.5 up to 2 at 0.4, then down to 0. All three tables
    /// are one-shot and deleted when finished.
    /// </summary>
    public void SetGunSystemData(UIParticleSystem _system)
    {
        _system.Count = 10;
        _system.Loop = false;

        _system.SetTexture("Textures/lightsmoke");

        _system.Life.Set(0.5f, 0.8f);

        _system.Direction = new minmaxVector2(new minmaxFloat(-75, 75), new minmaxFloat(-100, 25));

        Graph.CLinear alp = new Graph.CLinear();
        alp.Add(new Vector4(0.0f, 0, 0, 0), 0.0);
        alp.Add(new Vector4(0.3f, 0, 0, 0), 0.16f);
        alp.Add(new Vector4(0.3f, 0, 0, 0), 0.6f);
        alp.Add(new Vector4(0.0f, 0, 0, 0), 1.0);

        alp.Loopable = false;
        alp.DeleteWhenFinished = true;
        _system.AddAlphaTable(alp);

        Graph.CLinear scale = new Graph.CLinear();
        scale.Add(new Vector4(0.5f, 0, 0, 0), 0.0);
        scale.Add(new Vector4(2.0f, 0, 0, 0), 0.4f);
        scale.Add(new Vector4(0.00f, 0, 0, 0), 1.0);
        scale.Loopable = false;
        scale.DeleteWhenFinished = true;
        _system.AddScaleTable(scale);

        Graph.CLinear colourbg = new Graph.CLinear();
        colourbg.Add(new Vector4(0.5f, 0.5f, 0.4f, 0), 0.0);
        colourbg.Add(new Vector4(0.5f, 0.3f, 0.0f, 0), 0.1f);
        colourbg.Add(new Vector4(0.5f, 0.2f, 0.0f, 0), 0.4f);
        colourbg.Add(new Vector4(0.3f, 0.3f, 0.3f, 0), 1.0);
        colourbg.Loopable = false;
        colourbg.DeleteWhenFinished = true;
        _system.AddColourTable(colourbg);
    }

    /// <summary>
    /// Uses the same burst count, lifetime and alpha curve as the smoke, but with the star texture.
    /// Direction spans -180..180 on both axes, scale only grows from 0.5 to 1, and the colour stays
    /// constant.
    /// </summary>
    public void SetBonusSystemData(UIParticleSystem _system)
    {
        _system.Count = 10;
        _system.Loop = false;

        _system.SetTexture("Textures/particle_star");

        _system.Life.Set(0.5f, 0.8f);

        _system.Direction = new minmaxVector2(new minmaxFloat(-180, 180), new minmaxFloat(-180, 180));

        Graph.CLinear alp = new Graph.CLinear();
        alp.Add(new Vector4(0.0f, 0, 0, 0), 0.0);
        alp.Add(new Vector4(0.3f, 0, 0, 0), 0.16f);
        alp.Add(new Vector4(0.3f, 0, 0, 0), 0.6f);
        alp.Add(new Vector4(0.0f, 0, 0, 0), 1.0);

        alp.Loopable = false;
        alp.DeleteWhenFinished = true;
        _system.AddAlphaTable(alp);

        Graph.CLinear scale = new Graph.CLinear();
        scale.Add(new Vector4(0.5f, 0, 0, 0), 0.0);
        scale.Add(new Vector4(1.0f, 0, 0, 0), 1.0);
        scale.Loopable = false;
        scale.DeleteWhenFinished = true;
        _system.AddScaleTable(scale);

        Graph.CLinear colourbg = new Graph.CLinear();
        colourbg.Add(new Vector4(0.5f, 0.5f, 0, 0), 0.0);
        colourbg.Add(new Vector4(0.5f, 0.5f, 0.0f, 0), 1.0);
        colourbg.Loopable = false;
        colourbg.DeleteWhenFinished = true;
        _system.AddColourTable(colourbg);
    }

    /// <summary>
    /// _id 0-2 are the front holes from left to right, 3-4 the mid holes and 5-7 the back holes.
    /// _type 0 selects smoke, 1 or 2 selects stars, and any other type keeps the current settings,
    /// though the emitter is still reset. An _id outside 0-7 does nothing.
    /// </summary>
    public void InitFingerParticleSystem(int _id, int _type)
    {
        switch (_id)
        {
            case 0:
                if (_type == 0)
                    SetGunSystemData(m_FrontHole1);
                else if (_type == 1 || _type == 2)
                    SetBonusSystemData(m_FrontHole1);
                m_FrontHole1.Reset();
                break;
            case 1:
                if (_type == 0)
                    SetGunSystemData(m_FrontHole2);
                else if (_type == 1 || _type == 2)
                    SetBonusSystemData(m_FrontHole2);
                m_FrontHole2.Reset();
                break;
            case 2:
                if (_type == 0)
                    SetGunSystemData(m_FrontHole3);
                else if (_type == 1 || _type == 2)
                    SetBonusSystemData(m_FrontHole3);
                m_FrontHole3.Reset();
                break;

            case 3:
                if (_type == 0)
                    SetGunSystemData(m_MidHole1);
                else if (_type == 1 || _type == 2)
                    SetBonusSystemData(m_MidHole1);
                m_MidHole1.Reset();
                break;
            case 4:
                if (_type == 0)
                    SetGunSystemData(m_MidHole2);
                else if (_type == 1 || _type == 2)
                    SetBonusSystemData(m_MidHole2);
                m_MidHole2.Reset();
                break;

            case 5:
                if (_type == 0)
                    SetGunSystemData(m_BackHole1);
                else if (_type == 1 || _type == 2)
                    SetBonusSystemData(m_BackHole1);
                m_BackHole1.Reset();
                break;
            case 6:
                if (_type == 0)
                    SetGunSystemData(m_BackHole2);
                else if (_type == 1 || _type == 2)
                    SetBonusSystemData(m_BackHole2);
                m_BackHole2.Reset();
                break;
            case 7:
                if (_type == 0)
                    SetGunSystemData(m_BackHole3);
                else if (_type == 1 || _type == 2)
                    SetBonusSystemData(m_BackHole3);
                m_BackHole3.Reset();
                break;
        }
    }
    #endregion Scenery Effects
}
