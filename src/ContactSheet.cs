using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// One image's place on a contact sheet.
/// </summary>
public class ContactSheet_Image
{
	public ContactSheet Sheet;
	/// <summary>
	/// The image's rectangle as fractions of the sheet texture.
	/// </summary>
	public Rect UV;
	/// <summary>
	/// The image's size in pixels.
	/// </summary>
	public Vector2 Size;
}

/// <summary>
/// Many images packed on one texture, listed by name in Resources/ContactSheet.xml.
/// </summary>
public class ContactSheet
{
	private Dictionary<string, ContactSheet_Image> m_Images = new Dictionary<string, ContactSheet_Image>();

	public Texture2D Texture;

	public ContactSheet()
	{
		XmlNode root = Util.LoadXml("ContactSheet").SelectSingleNode("ContactSheet");
		Texture = Resources.Load(root.Attributes["Texture"].Value, typeof(Texture2D)) as Texture2D;

		foreach (XmlNode node in root.SelectNodes("Image"))
		{
			ContactSheet_Image image = new ContactSheet_Image();
			Rect pixels = new Rect(Util.Number(node, "X"), Util.Number(node, "Y"), Util.Number(node, "Width"), Util.Number(node, "Height"));
			image.Sheet = this;
			image.Size = new Vector2(pixels.width, pixels.height);
			image.UV = new Rect(pixels.x / Texture.width, pixels.y / Texture.height, pixels.width / Texture.width, pixels.height / Texture.height);
			m_Images[node.Attributes["Name"].Value] = image;
		}
	}

	/// <summary>
	/// The named image, or null when the sheet has none.
	/// </summary>
	public ContactSheet_Image Image(string _name)
	{
		ContactSheet_Image image;
		m_Images.TryGetValue(_name, out image);
		return image;
	}
}
