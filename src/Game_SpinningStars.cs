/*
 * Draws an animated star strip on a back or front layer by cycling through per-stage frame lists
 * with one shared Sprite. Each frame comes from the contact sheet when it holds the image, or
 * otherwise from Resources as a standalone texture. Initialise must run first: it adds one back
 * frame and one front frame and loads the sprite. Each Render call points the sprite at the chosen
 * stage's current frame, draws it, then advances a frame index shared by both stages.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game_SpinningStars
{
    #region Internal Class Methods

    public enum _Stage
    {
        Back,
        Front,
    }

    private class StarFrame
    {
        #region Private Variables
        private Texture2D m_TexturePtr;
        private ContactSheet_Image m_SheetImageData = null;
        #endregion Private Variables

        #region Instance Accessors
        public Texture2D TexturePtr
        {
            set
            {
                this.m_TexturePtr = value;
            }
            get
            {
                return this.m_TexturePtr;
            }
        }

        public ContactSheet_Image SheetImageData
        {
            set
            {
                this.m_SheetImageData = value;
            }
            get
            {
                return this.m_SheetImageData;
            }
        }
        #endregion Instance Accessors

        #region Methods
        /// <summary>
        /// The contact sheet is tried first with ".png" appended, and Resources is used only when
        /// that lookup returns null, so at most one of the two fields is set.
        /// </summary>
        public void CreateFrame(string _filename)
        {
            m_SheetImageData = Game.m_pInstance.ContactSheet.Image(_filename + ".png");

            if (m_SheetImageData == null)
                m_TexturePtr = Resources.Load(_filename) as Texture2D;
        }
        #endregion Methods
    }
    #endregion Internal Class Methods

    #region Private Variables
    /// <summary>
    /// Shared by both stages and also used to index m_FrameFront, yet it wraps by m_FrameBack's
    /// count, so the front list must be at least as long as the back list.
    /// </summary>
    private int m_FrameID;

    private Sprite m_Stars = new Sprite();
    private List<StarFrame> m_FrameBack = new List<StarFrame>();
    private List<StarFrame> m_FrameFront = new List<StarFrame>();
    #endregion Private Variables

    #region Instance Accessors
    public Sprite Stars
    {
        get
        {
            return m_Stars;
        }
    }
    #endregion

    #region Methods
    public void Initialise()
    {
        CreateFrame(_Stage.Back, "Textures/spinngstars/bottom_0");
        CreateFrame(_Stage.Front, "Textures/spinngstars/top_0");
        m_Stars.Load("Textures/spinngstars/bottom_0", new Vector2(200, 200), enums._ORIGIN.Center);
    }

    /// <summary>
    /// Adds a StarFrame loaded from _filename to the stage's frames.
    /// </summary>
    private void CreateFrame(_Stage _type, string _filename)
    {
        StarFrame sFrame = new StarFrame();
        sFrame.CreateFrame(_filename);

        if (_type == _Stage.Back)
        {
            m_FrameBack.Add(sFrame);
        }
        else
        {
            m_FrameFront.Add(sFrame);
        }
    }

    public void Render(_Stage _type, float _scale, Vector2 _position)
    {
        Vector2 s = _position;

        if (_type == _Stage.Back)
        {
            // Back frames are drawn 32 units lower in y than the given position; front frames are
            // not offset.
            s.y -= 32;
            if (m_FrameBack[m_FrameID].TexturePtr != null)
            {
                Stars.TextureReference(m_FrameBack[m_FrameID].TexturePtr);
            }

            // This is checked after the texture, so if both sources were set, the sheet texture
            // and UV would win.
            if (m_FrameBack[m_FrameID].SheetImageData != null)
            {
                Stars.TextureReference(m_FrameBack[m_FrameID].SheetImageData.Sheet.Texture);
                Stars.UV = m_FrameBack[m_FrameID].SheetImageData.UV;
            }
        }
        else
        {
            if (m_FrameFront[m_FrameID].TexturePtr != null)
            {
                Stars.TextureReference(m_FrameFront[m_FrameID].TexturePtr);
            }

            if (m_FrameFront[m_FrameID].SheetImageData != null)
            {
                Stars.TextureReference(m_FrameFront[m_FrameID].SheetImageData.Sheet.Texture);
                Stars.UV = m_FrameFront[m_FrameID].SheetImageData.UV;
            }
        }

        Stars.Scale = _scale;
        // Every frame is drawn at 128x32, with _scale applied on top.
        Stars.Size = new Vector2(128, 32);
        Stars.Position = s;

        #region Render

        Stars.Render(true);

        // With the single frame per list that Initialise creates, the index wraps to 0 on every
        // call.
        m_FrameID++;

        if (m_FrameID >= m_FrameBack.Count)
            m_FrameID = 0;

        #endregion
    }
    #endregion Methods
}
