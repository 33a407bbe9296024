using UnityEngine;

/// <summary>
/// One image, taken from the contact sheet or from its own texture.
/// </summary>
public class Sprite : Baseitem
{
	private Texture2D m_Texture = null;
	private Rect m_UV = new Rect(0, 0, 1, 1);

	/// <summary>
	/// The part of the texture drawn, as fractions of its size.
	/// </summary>
	public Rect UV { get { return m_UV; } set { m_UV = value; } }

	/// <summary>
	/// Takes the image from the contact sheet (_name, or _name + ".png") or else from Resources,
	/// and sets Size to its pixel size. Nothing found leaves the sprite without a texture.
	/// </summary>
	public void Load(string _name)
	{
		ContactSheet_Image image = Game.m_pInstance.ContactSheet.Image(_name);
		if (image == null)
			image = Game.m_pInstance.ContactSheet.Image(_name + ".png");

		if (image != null)
		{
			m_Texture = image.Sheet.Texture;
			m_UV = image.UV;
			Size = image.Size;
			return;
		}

		m_Texture = Resources.Load(_name, typeof(Texture2D)) as Texture2D;
		m_UV = new Rect(0, 0, 1, 1);
		if (m_Texture != null)
			Size = new Vector2(m_Texture.width, m_Texture.height);
	}

	public void Load(string _name, Vector2 _position, enums._ORIGIN _origin)
	{
		Load(_name);
		Position = _position;
		Origin = _origin;
	}

	public void TextureReference(Texture2D _texture)
	{
		m_Texture = _texture;
	}

	public void RemoveTexture()
	{
		m_Texture = null;
	}

	/// <summary>
	/// Turns a design-space Position into screen pixels, for a sprite that ignores the scaling.
	/// </summary>
	public void ReCalcPositionToScreenSize()
	{
		Position = new Vector2(Position.x * Util.WidthDiv(), Position.y * Util.HeightDiv());
	}

	/// <summary>
	/// Whether a screen point (pixels, y from the top) lies on the drawn sprite.
	/// </summary>
	public bool PointWithinArea(Vector2 _point)
	{
		return DrawnRect().Contains(_point);
	}

	/// <summary>
	/// The centre of the drawn sprite in screen pixels, y from the top.
	/// </summary>
	public Vector2 CenterPoint()
	{
		Rect rect = DrawnRect();
		return new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2);
	}

	private Rect DrawnRect()
	{
		return ScreenRect(CompletePosition(), Size * Scale);
	}

	protected override void Draw()
	{
		if (m_Texture != null)
			DrawTexture(DrawnRect(), m_Texture, m_UV);
	}
}
