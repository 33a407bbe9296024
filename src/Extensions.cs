using System.Xml;

namespace Extensions
{
	public static class XmlNodeExtensions
	{
		/// <summary>
		/// The first child element with the given name, or null.
		/// </summary>
		public static XmlNode FindChildWithName(this XmlNode _node, string _name)
		{
			foreach (XmlNode child in _node.ChildNodes)
			{
				if (child.Name == _name)
				{
					return child;
				}
			}
			return null;
		}
	}
}
