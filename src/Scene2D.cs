using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A list of items drawn in order. The scene's Position moves everything it draws without
/// changing any item's Parent.
/// </summary>
public class Scene2D : Baseitem
{
	public class Item
	{
		public Baseitem m_Item;
	}

	private List<Item> m_Items = new List<Item>();
	private List<Baseitem> m_Children = new List<Baseitem>();

	public List<Item> Items { get { return m_Items; } }
	public List<Baseitem> Children { get { return m_Children; } }

	public void Add(Baseitem _item)
	{
		Item item = new Item();
		item.m_Item = _item;
		m_Items.Add(item);
		m_Children.Add(_item);
	}

	/// <summary>
	/// The scene's entry for _item, or null.
	/// </summary>
	public Item Find(Baseitem _item)
	{
		return m_Items.Find(delegate(Item i) { return i.m_Item == _item; });
	}

	public override void Render(bool _update)
	{
		if (_update)
			UpdateAnims();

		if (!Visible)
			return;

		Vector2 previous = s_SceneOffset;
		Vector2 offset = CompletePosition();
		s_SceneOffset += new Vector2(offset.x * Util.WidthDiv(), offset.y * Util.HeightDiv());

		foreach (Item item in m_Items.ToArray())
		{
			item.m_Item.Render(_update);
		}

		s_SceneOffset = previous;
	}
}
