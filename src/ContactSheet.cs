using UnityEngine;
using System.Collections.Generic;
using System.IO;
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

	public ContactSheet() : this("ContactSheet")
	{
	}

	public ContactSheet(string _resource)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(_resource, typeof(TextAsset));

		XmlDocument document = new XmlDocument();
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.XmlResolver = null;
		document.Load(XmlReader.Create(new MemoryStream(textAsset.bytes), settings));

		XmlNode root = document.SelectSingleNode("ContactSheet");
		Texture = Resources.Load(root.Attributes["Texture"].Value, typeof(Texture2D)) as Texture2D;

		foreach (XmlNode node in root.SelectNodes("Image"))
		{
			ContactSheet_Image image = new ContactSheet_Image();
			Rect pixels = new Rect(Number(node, "X"), Number(node, "Y"), Number(node, "Width"), Number(node, "Height"));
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

	private static float Number(XmlNode _node, string _attribute)
	{
		return float.Parse(_node.Attributes[_attribute].Value, System.Globalization.CultureInfo.InvariantCulture);
	}
}
