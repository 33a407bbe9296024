/*
 * Runs the help screen, a horizontally swiped strip of eleven cards that each describe one kind of
 * mole or pickup. Card holds a card sprite, a mole sprite and seven text fields, each drawn by its
 * own bitmap font. InitFonts lays these fonts out relative to the mole image and adds them to a
 * scene. Help.Initialise loads the fixed screen sprites and builds every card into one scene.
 * Render then draws the layers, scrolls that scene by the swipe and handles the back button.
 */
using UnityEngine;

public class Card
{
    Sprite m_sprCard = null;
    Sprite m_sprMole = null;
    Vector2 m_Position;

    string m_Name        = string.Empty;
    string m_Rank        = string.Empty;
    string m_Points      = string.Empty;
    string m_Resistance  = string.Empty;
    string m_ReturnFire  = string.Empty;
    string m_Extra       = string.Empty;
    string m_Extra2      = string.Empty;

    LargeBitmapFont m_fntName        = new LargeBitmapFont();
    LargeBitmapFont m_fntRank        = new LargeBitmapFont();
    LargeBitmapFont m_fntPoints      = new LargeBitmapFont();
    LargeBitmapFont m_fntResistance  = new LargeBitmapFont();
    LargeBitmapFont m_fntReturnFire  = new LargeBitmapFont();
    LargeBitmapFont m_fntExtra       = new LargeBitmapFont();
    LargeBitmapFont m_fntExtra2      = new LargeBitmapFont();

    //->
    public Sprite CardGraphic
    {
        get{ return m_sprCard; }
        set{ m_sprCard = value; }
    }///

    public Sprite MoleGraphic
    {
        get{ return m_sprMole; }
        set{ m_sprMole = value; }
    }///

    public Vector2 Position
    {
        get{ return m_Position; }
        set{ m_Position = value; }
    }///

    public string Name
    {
        get{ return m_Name; }
        set{ m_Name = value; }
    }///

    public string Rank
    {
        get{ return m_Rank; }
        set{ m_Rank = value; }
    }///

    public string Points
    {
        get{ return m_Points; }
        set{ m_Points = value; }
    }///

    public string Resistance
    {
        get{ return m_Resistance; }
        set{ m_Resistance = value; }
    }///

    public string ReturnFire
    {
        get{ return m_ReturnFire; }
        set{ m_ReturnFire = value; }
    }///

    public string Extra
    {
        get{ return m_Extra; }
        set{ m_Extra = value; }
    }///

    public string Extra2
    {
        get{ return m_Extra2; }
        set{ m_Extra2 = value; }
    }///

    public LargeBitmapFont FontName
    {
        get{ return m_fntName; }
        set{ m_fntName = value; }
    }///

    public LargeBitmapFont FontRank
    {
        get{ return m_fntRank; }
        set{ m_fntRank = value; }
    }///

    public LargeBitmapFont FontPoints
    {
        get{ return m_fntPoints; }
        set{ m_fntPoints = value; }
    }///

    public LargeBitmapFont FontResistance
    {
        get{ return m_fntResistance; }
        set{ m_fntResistance = value; }
    }///

    public LargeBitmapFont FontReturnFire
    {
        get{ return m_fntReturnFire; }
        set{ m_fntReturnFire = value; }
    }///

    public LargeBitmapFont FontExtra
    {
        get { return m_fntExtra; }
        set { m_fntExtra = value; }
    }///

    public LargeBitmapFont FontExtra2
    {
        get{ return m_fntExtra2; }
        set{ m_fntExtra2 = value; }
    }///

    //<-

    public void InitFont( LargeBitmapFont _font, Scene2D _scene, string _text, Vector2 _offset )
    {
        _font.InitialiseFromXml( "Textures/font_typewriter" );
        _font.Position = new Vector2( 80f, 31f );
        _font.ScaleWidth = 0.8f;
        _font.ScaleHeight = 0.8f;
        _font.Padding = -16f;
        _font.Position = _offset;
        _font.Text( _text );
        // Adding the font to the given scene ties it to that scene's position, which Help shifts
        // to scroll the cards.
        _scene.Add( _font );
       
    }///

    public void InitFonts( Scene2D _scene, Vector2 _offset )
    {
        // Offsets are measured from the mole image centre shifted 45 left. For a card at (512,
        // 470) the mole sits at (372, 470), so the name lands at (572, 290) and Extra2 at (567,
        // 645).
        _offset.x -= 45f;
        InitFont( FontName,       _scene, Name,        new Vector2( (_offset.x + 245), (_offset.y - 180) ) );
        InitFont( FontRank,       _scene, Rank,        new Vector2( (_offset.x + 250), (_offset.y - 115) ) );
        InitFont( FontPoints,     _scene, Points,      new Vector2( (_offset.x + 360), (_offset.y - 57 ) ) );
        InitFont( FontResistance, _scene, Resistance,  new Vector2( (_offset.x + 340),  _offset.y ) );
        InitFont( FontReturnFire, _scene, ReturnFire,  new Vector2( (_offset.x + 320),  (_offset.y + 61) ) );
        InitFont( FontExtra, _scene, Extra, new Vector2( (_offset.x + 275), (_offset.y + 122) ) );
        InitFont(FontExtra2, _scene, Extra2, new Vector2((_offset.x + 240), (_offset.y + 175)));
    }///

    public void UpdatePosition()
    {
        m_fntName.UpdatePosition();
    }
}

public class Help
{
    /// <summary>
    /// Touch x where the current press began; the swipe distance is measured from here.
    /// </summary>
    float m_MousePressStart  = 0;
    float m_MousePressOffset = 0;

    Sprite m_sprBack  = new Sprite();
    Sprite m_sprText   = new Sprite();
    Sprite m_sprVignette  = new Sprite();
    Sprite m_sprBackButton   = new Sprite();
    Scene2D m_CardsScene = new Scene2D();

    HotSpot m_hspBackBtn = new HotSpot();
    
    System.Collections.Generic.List<Card> m_Cards = new System.Collections.Generic.List<Card>();
    //*************************************************************
    Vector2 m_OffsetPosition = new Vector2(0, 0);

    //*************************************************************
    void InitialiseCards()
    {
        // Arguments are the image, the card centre x, the card y before a +50 shift, then the
        // card's seven text fields. Cards sit 600 to 627 units apart, from x 512 to 6612.
        AddCard( "help_softtop.png",        512f,  420, "softtop",           "private",    "5",    "1 hit",    "no",    "none", string.Empty );
        AddCard( "help_hardtop.png",        1122f, 390, "hardtop",           "trooper",    "10",   "2 hits",   "no",    "none", string.Empty );
        AddCard( "help_bullybeef.png",      1722f, 460, "bully beef",        "n/a",        "n/a",  "1 hit",    "no",    "awards", "extra points" );
        AddCard( "help_flyboy.png",         2325f, 420, "flyboy",            "aviator",    "20",   "1 hit",    "no",    "fast mover", string.Empty );
        AddCard( "help_ham.png",            2952f, 440, "ham",               "radio op",   "15",   "1 hit",    "no",    "awards", "extra time" );
        AddCard( "help_medic.png",          3567f, 400, "doc",               "medic",      "-25",  "1 hit",    "no",    "lose 25 pts", string.Empty );
        AddCard( "help_skinny.png",         4170f, 420, "skinny",            "sniper",     "25",   "1 hit",    "no",    "stealthy" ,"and fast" );
        AddCard( "help_gunner.png",         4782f, 450, "treadhead a",       "tank gunner","50",   "2 hits",   "yes",    "-1 life", string.Empty);
        AddCard( "help_gunner_heavy.png",   5396f, 380, "treadhead b",       "tank gunner","75",   "3 hits",   "yes",    "-1 life", string.Empty);
        AddCard( "help_general.png",        6002f, 420, "general tash",      "general",    "100",  "1 hit",    "no",    "hat awards", "finger frenzy" );
        AddCard( "help_parachute.png",      6612f, 400, "supply drop",       "n/a",        "n/a",  "1 hit",    "no",    "awards", "extra life" );
    }///
    
    void AddCard( string _resource, float _offset, float _heightoffset, 
                  string _name,     string _rank,  string _points, 
                  string _resistance, string _returnfire, string _extra, string _extra2 )
    {
        // The card centre is its given height plus 50. The mole image sits 140 left of that
        // centre, and the text is placed from the mole position.
        _heightoffset += 50;

        Card _card = new Card();

        _card.Name        = _name;
        _card.Position    = new Vector2( _offset, _heightoffset );
        _card.Rank        = _rank;
        _card.Points      = _points;
        _card.Resistance  = _resistance;
        _card.ReturnFire  = _returnfire;
        _card.Extra       = _extra;
        _card.Extra2      = _extra2;

        _card.CardGraphic = new Sprite();
        _card.CardGraphic.Load( "help_card.png",
                                _card.Position,
                                enums._ORIGIN.Center );
        m_CardsScene.Add( _card.CardGraphic );

        Vector2 _position = _card.Position;
        _position.x -= 140f;

        _card.MoleGraphic = new Sprite();
        _card.MoleGraphic.Load( _resource,
                                _position,
                                enums._ORIGIN.Center );
        m_CardsScene.Add( _card.MoleGraphic );
        
        _card.InitFonts( m_CardsScene, _position );

        m_Cards.Add( _card );
    }///

    //*************************************************************
    public void Initialise()
    {
        // Background and vignette are both centred at (512, 386); the vignette is sized to extend
        // 5 units beyond the background on each side.
        m_sprBack.Load( "help_background.png",
                        new Vector2(512,386 ),
                        enums._ORIGIN.Center );
        m_sprBack.Size = new Vector2( 1024, 768 );
        
        InitialiseCards();

        m_sprVignette.Load( "help_vignette.png",
                        new Vector2(512,386 ),
                        enums._ORIGIN.Center );
        m_sprVignette.Size = new Vector2( 1034, 778 );   
             
        m_sprText.Load( "help_text.png",
                        new Vector2(512,100 ),
                        enums._ORIGIN.Center );

        m_sprBackButton.Load( "help_back.png",
                        new Vector2(80, 680 ),
                        enums._ORIGIN.Center );

        // Covers x 20 to 150 and y 615 to 745, around the back button image centred at (80, 680).
        m_hspBackBtn.AddArea( new Rect( 20, 615, 130, 130 ), false );
    }///

    //*************************************************************

    public void Render()
    {
        // Clamping at the start of each frame bounds the scroll. At -6080 the last card, at x
        // 6612, is placed at 532, near the middle of the 1024-wide background.
        if( m_OffsetPosition.x >= 0f ) m_OffsetPosition.x = 0f;
        if( m_OffsetPosition.x <= -6080f ) m_OffsetPosition.x = -6080f;
        
        m_CardsScene.Position = m_OffsetPosition;

        // Drawn back to front in call order: background, scrolled cards, vignette, title text,
        // then back button.
        m_sprBack.Render( true );

        m_CardsScene.Render( true );

        m_sprVignette.Render( true );

        m_sprText.Render( true );

        m_sprBackButton.Render( true );

        Game_Controller.CTouch theTouch = null;

        // Swiping is switched on every frame this screen renders and switched off when the back
        // button leaves it.
        Game.m_pInstance.GameController.AllowSwipe = true;
        
        for( int a=0; a < Game.m_pInstance.GameController.HowManyTouches(); a++ )
        {
            theTouch = Game.m_pInstance.GameController.TouchData( a );

            if( theTouch.m_State == Game_Controller._STATE.Down )
            {

                m_MousePressStart = theTouch.m_vPosition.x;
            }
            else if ( theTouch.m_State == Game_Controller._STATE.Swiping )
            {
                // The drag distance from the press point is applied at 5% every frame, not once.
                // Holding a drag 200 units to the right scrolls 10 units each frame until
                // released, and dragging right raises the offset.
                m_MousePressOffset = -( m_MousePressStart - theTouch.m_vPosition.x );

                m_OffsetPosition.x += m_MousePressOffset * 0.05f;
            }
            
            // Only a fresh press inside the back area counts; it sets the title's State to 0 and
            // disables swiping.
            if( m_hspBackBtn.Check( theTouch.m_vPosition.x, theTouch.m_vPosition.y, true ) && theTouch.m_State == Game_Controller._STATE.Down )
            {
                Game.m_pInstance.Title.State = 0;
                Game.m_pInstance.GameController.AllowSwipe = false;
            }
        }
	}///
}
