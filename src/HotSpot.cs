using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Touch areas: rectangles and circles, kept in screen pixels with y from the top.
/// </summary>
public class HotSpot
{
	private List<Rect> m_Areas = new List<Rect>();
	private List<Vector3> m_Circles = new List<Vector3>();

	/// <summary>
	/// _screenpixels false: the rect is in the 1024 x 768 design space and is scaled to the screen.
	/// </summary>
	public void AddArea(Rect _area, bool _screenpixels)
	{
		if (!_screenpixels)
			_area = new Rect(_area.x * Util.WidthDiv(), _area.y * Util.HeightDiv(), _area.width * Util.WidthDiv(), _area.height * Util.HeightDiv());

		m_Areas.Add(_area);
	}

	/// <summary>
	/// A circle in the design space.
	/// </summary>
	public void AddCircle(float _x, float _y, float _radius)
	{
		m_Circles.Add(new Vector3(_x, _y, _radius));
	}

	/// <summary>
	/// Whether the point lies in any area or circle; _frombottom: y counts from the bottom of the
	/// screen, as touches give it.
	/// </summary>
	public bool Check(float _x, float _y, bool _frombottom)
	{
		Vector2 point = new Vector2(_x, _frombottom ? Screen.height - _y : _y);

		foreach (Rect area in m_Areas)
		{
			if (area.Contains(point))
				return true;
		}

		foreach (Vector3 circle in m_Circles)
		{
			Vector2 design = new Vector2(point.x / Util.WidthDiv(), point.y / Util.HeightDiv());
			if ((design - new Vector2(circle.x, circle.y)).magnitude <= circle.z)
				return true;
		}

		return false;
	}
}
