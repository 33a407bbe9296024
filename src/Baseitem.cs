using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of everything the 2D layer draws: placement, colour and the animation graphs that drive
/// them. Positions are in the 1024 x 768 design space unless IgnoreScalingCalc is set, when they
/// are screen pixels.
/// </summary>
public class Baseitem
{
	public class TransformItem
	{
		public enums._TRANSFORM m_Type;
		public Graph.CLinear m_Transform;
	}

	/// <summary>
	/// Added to what is drawn while a Scene2D renders its items.
	/// </summary>
	protected static Vector2 s_SceneOffset = new Vector2(0, 0);

	private List<TransformItem> m_Anims = new List<TransformItem>();
	private Vector2 m_Position = new Vector2(0, 0);
	private Vector2 m_Size = new Vector2(0, 0);
	private Baseitem m_Parent = null;
	private float m_Scale = 1.0f;
	private float m_Alpha = 1.0f;
	private float m_Rotation = 0.0f;
	private Color m_Colour = Color.white;
	private bool m_Visible = true;
	private bool m_IgnoreScalingCalc = false;
	private enums._ORIGIN m_Origin = enums._ORIGIN.TopLeft;

	public Vector2 m_TransformOffset = new Vector2(0, 0);
	public float m_RotationOffset = 0.0f;

	public Vector2 Position { get { return m_Position; } set { m_Position = value; } }
	public Vector2 Size { get { return m_Size; } set { m_Size = value; } }
	public Baseitem Parent { get { return m_Parent; } set { m_Parent = value; } }
	public float Scale { get { return m_Scale; } set { m_Scale = value; } }
	public float Alpha { get { return m_Alpha; } set { m_Alpha = value; } }
	public Color Colour { get { return m_Colour; } set { m_Colour = value; } }
	public bool Visible { get { return m_Visible; } set { m_Visible = value; } }
	public bool IgnoreScalingCalc { get { return m_IgnoreScalingCalc; } set { m_IgnoreScalingCalc = value; } }
	public enums._ORIGIN Origin { get { return m_Origin; } set { m_Origin = value; } }
	public int AnimCount { get { return m_Anims.Count; } }

	public void Add(enums._TRANSFORM _type, Graph.CLinear _graph)
	{
		TransformItem item = new TransformItem();
		item.m_Type = _type;
		item.m_Transform = _graph;
		m_Anims.Add(item);
	}

	/// <summary>
	/// The first animation of that type, or null.
	/// </summary>
	public TransformItem GetAnimType(enums._TRANSFORM _type)
	{
		foreach (TransformItem item in m_Anims)
		{
			if (item.m_Type == _type)
				return item;
		}
		return null;
	}

	public void DeleteAnims()
	{
		m_Anims.Clear();
	}

	public Vector2 CompletePosition()
	{
		Vector2 parent = m_Parent != null ? m_Parent.CompletePosition() : new Vector2(0, 0);
		return parent + m_Position + m_TransformOffset;
	}

	/// <summary>
	/// With _update every graph moves on by this frame's time and is applied; a finished graph
	/// marked DeleteWhenFinished is then removed. The item draws when visible.
	/// </summary>
	public virtual void Render(bool _update)
	{
		if (_update)
			UpdateAnims();

		if (m_Visible)
			Draw();
	}

	protected void UpdateAnims()
	{
		double ms = Game.m_pInstance.FrameTick * 1000.0;

		for (int i = 0; i < m_Anims.Count; i++)
		{
			Graph.CLinear graph = m_Anims[i].m_Transform;
			graph.Update(ms);
			Vector4 value = graph.Value();

			switch (m_Anims[i].m_Type)
			{
				case enums._TRANSFORM.Fade: m_Alpha = value.x; break;
				case enums._TRANSFORM.Scale: m_Scale = value.x; break;
				case enums._TRANSFORM.Rotation: m_Rotation = value.x; break;
				case enums._TRANSFORM.Position: m_TransformOffset = new Vector2(value.x, value.y); break;
			}

			if (graph.DeleteWhenFinished && graph.Finished())
			{
				m_Anims.RemoveAt(i);
				i--;
			}
		}
	}

	protected virtual void Draw()
	{
	}

	/// <summary>
	/// Where a rectangle of _size placed at _position by Origin lands on the screen, in pixels with
	/// y from the top.
	/// </summary>
	protected Rect ScreenRect(Vector2 _position, Vector2 _size)
	{
		Vector2 pos = _position;
		Vector2 size = _size;

		if (!m_IgnoreScalingCalc)
		{
			pos = new Vector2(pos.x * Util.WidthDiv(), pos.y * Util.HeightDiv());
			size = new Vector2(size.x * Util.WidthDiv(), size.y * Util.HeightDiv());
		}

		pos += s_SceneOffset;

		switch (m_Origin)
		{
			case enums._ORIGIN.TopCenter: case enums._ORIGIN.Center: case enums._ORIGIN.BottomCenter: pos.x -= size.x / 2; break;
			case enums._ORIGIN.TopRight: case enums._ORIGIN.RightCenter: case enums._ORIGIN.BottomRight: pos.x -= size.x; break;
		}

		switch (m_Origin)
		{
			case enums._ORIGIN.LeftCenter: case enums._ORIGIN.Center: case enums._ORIGIN.RightCenter: pos.y -= size.y / 2; break;
			case enums._ORIGIN.BottomLeft: case enums._ORIGIN.BottomCenter: case enums._ORIGIN.BottomRight: pos.y -= size.y; break;
		}

		return new Rect(pos.x, pos.y, size.x, size.y);
	}

	protected void DrawTexture(Rect _screen, Texture _texture, Rect _uv)
	{
		Color colour = m_Colour;
		colour.a *= m_Alpha;
		Graphics.DrawTexture(_screen, _texture, _uv, 0, 0, 0, 0, colour);
	}
}
