using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Text drawn glyph by glyph from a font file: Resources/[name].xml lists each letter's rectangle
/// on the font's texture. Position is the text's anchor: its left, centre or right edge by
/// Alignment, and its vertical centre.
/// </summary>
public class LargeBitmapFont : Baseitem
{
	public enum _Alignment
	{
		LEFT,
		CENTER,
		RIGHT
	};

	private class Glyph
	{
		public Rect m_UV;
		public Vector2 m_Size;
	}

	private Texture2D m_Texture = null;
	private Dictionary<char, Glyph> m_Glyphs = new Dictionary<char, Glyph>();
	private string m_Text = string.Empty;
	private List<Rect> m_Letters = new List<Rect>();
	private List<Glyph> m_LetterGlyphs = new List<Glyph>();
	private float m_ScaleWidth = 1.0f;
	private float m_ScaleHeight = 1.0f;
	private float m_Padding = 0.0f;
	private float m_DefaultLetterWidth = 0.0f;
	private float m_DefaultLetterHeight = 0.0f;
	private _Alignment m_Alignment = _Alignment.LEFT;
	private bool m_Dirty = true;

	public float ScaleWidth { get { return m_ScaleWidth; } set { m_ScaleWidth = value; m_Dirty = true; } }
	public float ScaleHeight { get { return m_ScaleHeight; } set { m_ScaleHeight = value; m_Dirty = true; } }
	/// <summary>
	/// Space added between letters; negative draws them closer.
	/// </summary>
	public float Padding { get { return m_Padding; } set { m_Padding = value; m_Dirty = true; } }
	public float DefaultLetterWidth { get { return m_DefaultLetterWidth; } set { m_DefaultLetterWidth = value; m_Dirty = true; } }
	public float DefaultLetterHeight { get { return m_DefaultLetterHeight; } set { m_DefaultLetterHeight = value; m_Dirty = true; } }
	public _Alignment Alignment { get { return m_Alignment; } set { m_Alignment = value; m_Dirty = true; } }
	/// <summary>
	/// Set to lay the text out again before it is next drawn.
	/// </summary>
	public bool Dirty { get { return m_Dirty; } set { m_Dirty = value; } }

	public void InitialiseFromXml(string _resource)
	{
		XmlNode root = Util.LoadXml(_resource).SelectSingleNode("Font");
		m_Texture = Resources.Load(root.Attributes["Texture"].Value, typeof(Texture2D)) as Texture2D;
		m_DefaultLetterWidth = Util.Number(root, "Width");
		m_DefaultLetterHeight = Util.Number(root, "Height");

		m_Glyphs.Clear();
		foreach (XmlNode node in root.SelectNodes("Glyph"))
		{
			Glyph glyph = new Glyph();
			glyph.m_Size = new Vector2(Util.Number(node, "Width"), Util.Number(node, "Height"));
			glyph.m_UV = new Rect(Util.Number(node, "X") / m_Texture.width, Util.Number(node, "Y") / m_Texture.height, glyph.m_Size.x / m_Texture.width, glyph.m_Size.y / m_Texture.height);
			m_Glyphs[node.Attributes["Char"].Value[0]] = glyph;
		}

		m_Dirty = true;
	}

	/// <summary>
	/// Copies another font's glyphs, texture, scales, padding and alignment; not its text.
	/// </summary>
	public void Reference(LargeBitmapFont _font)
	{
		m_Texture = _font.m_Texture;
		m_Glyphs = _font.m_Glyphs;
		m_ScaleWidth = _font.m_ScaleWidth;
		m_ScaleHeight = _font.m_ScaleHeight;
		m_Padding = _font.m_Padding;
		m_DefaultLetterWidth = _font.m_DefaultLetterWidth;
		m_DefaultLetterHeight = _font.m_DefaultLetterHeight;
		m_Alignment = _font.m_Alignment;
		m_Dirty = true;
	}

	public void Text(string _text)
	{
		m_Text = _text;
		m_Dirty = true;
	}

	/// <summary>
	/// Lays the letters out from Position: each glyph's size times the scales, with Padding
	/// between letters. Size becomes the extent of the whole text.
	/// </summary>
	public void UpdatePosition()
	{
		m_Letters.Clear();
		m_LetterGlyphs.Clear();

		float width = 0.0f;
		float height = 0.0f;
		foreach (char letter in m_Text)
		{
			Glyph glyph;
			m_Glyphs.TryGetValue(letter, out glyph);
			Vector2 size = glyph != null ? glyph.m_Size : new Vector2(m_DefaultLetterWidth, m_DefaultLetterHeight);
			size = new Vector2(size.x * m_ScaleWidth, size.y * m_ScaleHeight);

			if (m_Letters.Count > 0)
				width += m_Padding;
			m_Letters.Add(new Rect(width, -size.y / 2, size.x, size.y));
			m_LetterGlyphs.Add(glyph);
			width += size.x;
			height = Mathf.Max(height, size.y);
		}

		Size = new Vector2(width, height);

		float start = Position.x;
		if (m_Alignment == _Alignment.CENTER)
			start -= width / 2;
		else if (m_Alignment == _Alignment.RIGHT)
			start -= width;

		for (int i = 0; i < m_Letters.Count; i++)
		{
			Rect rect = m_Letters[i];
			m_Letters[i] = new Rect(start + rect.x, Position.y + rect.y, rect.width, rect.height);
		}

		m_Dirty = false;
	}

	public override void Render(bool _update)
	{
		UpdatePosition();
		base.Render(_update);
	}

	protected override void Draw()
	{
		Vector2 offset = CompletePosition() - Position;

		for (int i = 0; i < m_Letters.Count; i++)
		{
			if (m_LetterGlyphs[i] == null || m_Texture == null)
				continue;

			Rect rect = m_Letters[i];
			DrawTexture(ScreenRect(new Vector2(rect.x + offset.x, rect.y + offset.y), new Vector2(rect.width, rect.height)), m_Texture, m_LetterGlyphs[i].m_UV);
		}
	}
}
