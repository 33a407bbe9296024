using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The touches of this frame, read from Input once a frame before any game code runs.
/// </summary>
public class Game_Controller
{
	public enum _STATE
	{
		None,
		Down,
		Held,
		Swiping,
		Finished
	};

	public class CTouch
	{
		public int m_ID;
		/// <summary>
		/// Screen pixels, y from the bottom, as Input gives it.
		/// </summary>
		public Vector2 m_vPosition;
		public _STATE m_State = _STATE.None;
		public _STATE m_PrevState = _STATE.None;
		public bool m_Cleared = false;

		/// <summary>
		/// Makes the touch inert, with no state and a position off the screen, until its finger
		/// lifts.
		/// </summary>
		public void Clear()
		{
			m_Cleared = true;
			m_State = _STATE.None;
			m_PrevState = _STATE.None;
			m_vPosition = new Vector2(-10000.0f, -10000.0f);
		}
	}

	private List<CTouch> m_Touches = new List<CTouch>();
	private bool m_AllowSwipe = false;

	public bool AllowSwipe { get { return m_AllowSwipe; } set { m_AllowSwipe = value; } }

	public int HowManyTouches()
	{
		return m_Touches.Count;
	}

	public CTouch TouchData(int _id)
	{
		return m_Touches[_id];
	}

	/// <summary>
	/// Down on the frame a finger lands, Swiping while it moves with AllowSwipe on, Held
	/// otherwise, Finished on the frame it lifts; the frame after, the touch is listed once more
	/// with no state.
	/// </summary>
	public void Update()
	{
		m_Touches.RemoveAll(delegate(CTouch t) { return t.m_PrevState == _STATE.Finished; });

		List<CTouch> seen = new List<CTouch>();
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch input = Input.GetTouch(i);
			CTouch touch = m_Touches.Find(delegate(CTouch t) { return t.m_ID == input.fingerId && t.m_State != _STATE.Finished; });

			if (touch == null)
			{
				touch = new CTouch();
				touch.m_ID = input.fingerId;
				touch.m_vPosition = input.position;
				m_Touches.Add(touch);
			}

			seen.Add(touch);
			Step(touch, input.phase == TouchPhase.Ended || input.phase == TouchPhase.Canceled, input.position);
		}

		foreach (CTouch touch in m_Touches)
		{
			if (!seen.Contains(touch))
				Step(touch, true, touch.m_vPosition);
		}

		m_Touches.RemoveAll(delegate(CTouch t) { return t.m_Cleared && t.m_State == _STATE.Finished; });
	}

	private void Step(CTouch _touch, bool _lifted, Vector2 _position)
	{
		_STATE previous = _touch.m_State;
		_STATE state;

		if (previous == _STATE.Finished)
			state = _STATE.None;
		else if (_lifted)
			state = _STATE.Finished;
		else if (previous == _STATE.None && !_touch.m_Cleared)
			state = _STATE.Down;
		else if (m_AllowSwipe && _position != _touch.m_vPosition)
			state = _STATE.Swiping;
		else
			state = _STATE.Held;

		if (_touch.m_Cleared)
		{
			// An inert touch keeps no state; Update drops it once its finger lifts.
			_touch.m_State = state == _STATE.Finished ? _STATE.Finished : _STATE.None;
			_touch.m_PrevState = _STATE.None;
			return;
		}

		_touch.m_PrevState = previous;
		_touch.m_State = state;
		_touch.m_vPosition = _position;
	}
}
