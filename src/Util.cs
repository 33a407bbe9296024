using UnityEngine;
using System.IO;
using System.Xml;

/// <summary>
/// Conversions between the 1024 x 768 design space and the screen.
/// </summary>
public class Util
{
	public static float WidthDiv()
	{
		return (float)Screen.width / Game.m_pInstance.m_fDesignedWidth;
	}

	public static float HeightDiv()
	{
		return (float)Screen.height / Game.m_pInstance.m_fDesignedHeight;
	}

	/// <summary>
	/// The centre of the screen in screen pixels.
	/// </summary>
	public static Vector2 ScreenCenter()
	{
		return new Vector2(Screen.width / 2.0f, Screen.height / 2.0f);
	}

	/// <summary>
	/// Reads "x,y" with the invariant culture, e.g. "-1,-1".
	/// </summary>
	public static Vector2 Parse2(string _value)
	{
		string[] values = _value.Split(',');
		return new Vector2(float.Parse(values[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Reads an XML text asset from Resources, without fetching anything it names.
	/// </summary>
	public static XmlDocument LoadXml(string _resource)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(_resource, typeof(TextAsset));

		XmlReaderSettings settings = new XmlReaderSettings();
		settings.XmlResolver = null;
		XmlDocument document = new XmlDocument();
		document.Load(XmlReader.Create(new MemoryStream(textAsset.bytes), settings));
		return document;
	}

	/// <summary>
	/// A number attribute, read with the invariant culture.
	/// </summary>
	public static float Number(XmlNode _node, string _attribute)
	{
		return float.Parse(_node.Attributes[_attribute].Value, System.Globalization.CultureInfo.InvariantCulture);
	}
}
