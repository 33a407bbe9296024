/*
 * Shows seven full-screen help pages laid side by side and slides between them with back and next
 * buttons. Initialise sets up the buttons, the two slide curves and the page scene. Render loads
 * one page texture per call until all are loaded, and after that it draws the pages and handles
 * touches and slide animation. Start returns the view to the first page, and RemoveTextures frees
 * the pages so they load again.
 */
using UnityEngine;

public class Helpv2
{
	private Sprite	   m_sprNextButton		= new Sprite();
	private Sprite	   m_sprPrevButton		= new Sprite();
	private Sprite	   m_sprExitButton		= new Sprite();

	private Sprite     m_sprPage1			= new Sprite();
	private Sprite	   m_sprPage2			= new Sprite();
    private Sprite     m_sprPage3			= new Sprite();
	private Sprite     m_sprPage4			= new Sprite();
    private Sprite     m_sprPage5			= new Sprite();
	private Sprite     m_sprPage6			= new Sprite();
	private Sprite	   m_sprPage7			= new Sprite();

	private Sprite	   m_sprBottomBar		= new Sprite();

	private HotSpot    m_hspBackBtn			= new HotSpot();
	private HotSpot    m_hspNextBtn			= new HotSpot();
	private HotSpot    m_hspMenuBtn			= new HotSpot();

	private int		   m_PageCount			= 7;

	/// <summary>
	/// Curves for the horizontal slide offset when going forward and back, sampled by the fraction
	/// of the slide completed.
	/// </summary>
	private Graph.CLinear m_ScrollOffsetNext= new Graph.CLinear();
	private Graph.CLinear m_ScrollOffsetPrev= new Graph.CLinear();
	
	private int		   m_PageViewID			= 0;
	private float	   m_OffsetPercentage	= 0;
	
	/// <summary>
	/// 0 when idle, 1 while sliding back, 2 while sliding forward.
	/// </summary>
	private int        m_Animating			= 0;
	private float      m_ScrollOffset		= 0;

    private Scene2D    m_HelpScene          = new Scene2D();

	/// <summary>
	/// Counts Render calls spent loading pages; drawing starts only after it passes 7.
	/// </summary>
	private int        m_LoadedPageCount	= 0;

	private Vector2		m_OffsetPos			= new Vector2(0,0);

	public void Initialise()
	{
		m_sprPrevButton.Load("summary/help_back.png", new Vector2(130,715), enums._ORIGIN.Center);
        m_sprExitButton.Load("summary/Help_menu.png", new Vector2(308,715), enums._ORIGIN.Center);
		m_sprNextButton.Load("summary/help_next.png", new Vector2(904,715), enums._ORIGIN.Center);		

		m_sprBottomBar.Load("summary/help_bar.png",		new Vector2(512,747), enums._ORIGIN.Center);

		m_ScrollOffsetNext.Add(new Vector4(0,     0, 0, 0), 0);
        // The pairs put 875 of the 1024-pixel shift at 825 of 1000, leaving the last 149 pixels
        // for the final 175, so the slide slows at the end.
        m_ScrollOffsetNext.Add(new Vector4(-875, 0, 0, 0), 825);
        m_ScrollOffsetNext.Add(new Vector4(-925, 0, 0, 0), 850);
        m_ScrollOffsetNext.Add(new Vector4(-974, 0, 0, 0), 900);
        m_ScrollOffsetNext.Add(new Vector4(-1024,0, 0, 0), 1000);
		m_ScrollOffsetNext.CalculatePercentages();
        m_ScrollOffsetNext.DeleteWhenFinished = false;
        m_ScrollOffsetNext.Loopable = false;

		m_ScrollOffsetPrev.Add(new Vector4(0,      0, 0, 0), 0); 
        m_ScrollOffsetPrev.Add(new Vector4( 875, 0, 0, 0), 825); 
        m_ScrollOffsetPrev.Add(new Vector4( 925, 0, 0, 0), 850);
        m_ScrollOffsetPrev.Add(new Vector4( 974, 0, 0, 0), 900);
        m_ScrollOffsetPrev.Add(new Vector4( 1024,0, 0, 0), 1000);

		m_ScrollOffsetPrev.CalculatePercentages();
        m_ScrollOffsetPrev.DeleteWhenFinished = false;
        m_ScrollOffsetPrev.Loopable = false;

		m_hspBackBtn.AddArea( new Rect(29,  682, 180, 63), false);
		m_hspMenuBtn.AddArea( new Rect(248, 682, 110, 63), false);
		m_hspNextBtn.AddArea( new Rect(813, 682, 180, 63), false );

        m_HelpScene.Add(m_sprPage1);
        m_HelpScene.Add(m_sprPage2);
        m_HelpScene.Add(m_sprPage3);
        m_HelpScene.Add(m_sprPage4);
        m_HelpScene.Add(m_sprPage5);
        m_HelpScene.Add(m_sprPage6);
        m_HelpScene.Add(m_sprPage7);
	}

	public void Start()
	{
		m_PageViewID	 = 0;
		m_OffsetPercentage = 0;
		m_Animating		= 0;
		m_ScrollOffset	= 0;

	}

	public void Render()
	{
		// Calls 0 to 6 each load one page, and call 7 loads nothing but pushes the count to 8. The
		// first page is therefore drawn on the ninth call.
		if(m_LoadedPageCount > 7)
		{
			// Pages sit 1024 apart, so page 2 is at -2048. When a forward slide ends at -2048 -
			// 1024, the page id increases and the offset resets to 0, giving the same -3072 with
			// no jump.
			m_OffsetPos.x = (-m_PageViewID * 1024) + m_ScrollOffset;

		    m_HelpScene.Position = m_OffsetPos;
            m_HelpScene.Render(true);
			
			// The bar and buttons are drawn after the scene and outside it, so they stay on top
			// and do not scroll.
			m_sprBottomBar.Render(true);

			if(m_PageViewID < ( m_PageCount - 1 ))
                m_sprNextButton.Render(true);
		
			if(m_PageViewID > 0)
				m_sprPrevButton.Render(true);

            m_sprExitButton.Render(true);

			Game_Controller.CTouch lTouch = null;
			for(int i = 0; i < Game.m_pInstance.GameController.HowManyTouches(); i++)
			{
				lTouch = Game.m_pInstance.GameController.TouchData(i);

				// Buttons act on touches whose previous state is Finished; the menu button also
				// works mid-slide.
				if( m_hspMenuBtn.Check(lTouch.m_vPosition.x, lTouch.m_vPosition.y, true) && lTouch.m_PrevState == Game_Controller._STATE.Finished ) 
				{
                    Game.m_pInstance.Title.State = 0;
				}		
			

				// New slides start only when idle, and next and back are limited to the valid page
				// range.
				if( m_Animating == 0 )
				{
					if( m_hspNextBtn.Check( lTouch.m_vPosition.x, lTouch.m_vPosition.y, true) && lTouch.m_PrevState == Game_Controller._STATE.Finished && ( m_PageViewID < ( m_PageCount - 1 ) ) ) 
						m_Animating = 2;

					if( m_hspBackBtn.Check( lTouch.m_vPosition.x, lTouch.m_vPosition.y, true) == true && lTouch.m_PrevState == Game_Controller._STATE.Finished && ( m_PageViewID > 0 ) )
						m_Animating = 1;

				}
			}
		
			if( m_Animating > 0 )
			{
				// The fraction grows by 2.5 per unit of FrameTick, so a slide takes 0.4 units of
				// FrameTick.
				m_OffsetPercentage += Game.m_pInstance.FrameTick * 2.5f;

				if(m_Animating == 1 )
				{
					Vector4 lValue = new Vector4();
					m_ScrollOffsetPrev.GetValueAtPercent( m_OffsetPercentage, ref lValue );
					m_ScrollOffset = lValue.x;

					if(m_OffsetPercentage >= 1)
					{
						m_OffsetPercentage  = 0;
						m_ScrollOffset		= 0;
						m_Animating			= 0;
						m_PageViewID--;
					}
				}

				if(m_Animating == 2 )
				{
					Vector4 lValue = new Vector4();
					m_ScrollOffsetNext.GetValueAtPercent( m_OffsetPercentage, ref lValue );
					m_ScrollOffset		= lValue.x;

					if(m_OffsetPercentage >= 1)
					{
						m_OffsetPercentage  = 0;
						m_Animating			= 0;
						m_ScrollOffset = 0;
						m_PageViewID++;
					}
				}
			}
		}else
		{
			// Each page is placed 1024 to the right of the one before it, centred at 512 plus 1024
			// times its index.
			if(m_LoadedPageCount == 0) m_sprPage1.Load("Textures/helpbackground1", new Vector2(512,  386), enums._ORIGIN.Center);
			if(m_LoadedPageCount == 1) m_sprPage2.Load("Textures/helpbackground2", new Vector2(1536, 386), enums._ORIGIN.Center);
			if(m_LoadedPageCount == 2) m_sprPage3.Load("Textures/helpbackground3", new Vector2(2560, 386), enums._ORIGIN.Center);
            if (m_LoadedPageCount == 3) m_sprPage4.Load("Textures/helpbackground4", new Vector2(3584, 386), enums._ORIGIN.Center);
            if (m_LoadedPageCount == 4) m_sprPage5.Load("Textures/helpbackground5", new Vector2(4608, 386), enums._ORIGIN.Center);
            if (m_LoadedPageCount == 5) m_sprPage6.Load("Textures/helpbackground6", new Vector2(5632, 386), enums._ORIGIN.Center);
            if (m_LoadedPageCount == 6) m_sprPage7.Load("Textures/helpbackground7", new Vector2(6656, 386), enums._ORIGIN.Center);


			m_LoadedPageCount++;
		}

	}

	/// <summary>
	/// Resetting the count makes the next Render calls load the pages again, one per call.
	/// </summary>
	public void RemoveTextures()
	{
		m_sprPage1.RemoveTexture();
		m_sprPage2.RemoveTexture();
		m_sprPage3.RemoveTexture();
		m_sprPage4.RemoveTexture();
		m_sprPage5.RemoveTexture();
		m_sprPage6.RemoveTexture();
		m_sprPage7.RemoveTexture();

		m_LoadedPageCount = 0;
	}
} 
