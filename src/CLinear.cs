using UnityEngine;
using System.Collections.Generic;

namespace Graph
{
	/// <summary>
	/// A key-frame graph of Vector4 values over time in milliseconds, interpolated linearly.
	/// </summary>
	public class CLinear
	{
		public class KeyData
		{
			public int m_iID;
			public Vector4 m_Value;
			public double m_Time;
			/// <summary>
			/// The key's time as a fraction of MaxTime.
			/// </summary>
			public float m_Percentage;
		}

		private List<KeyData> m_Keys = new List<KeyData>();
		private double m_TimeThroughAnim = 0;
		private bool m_Loopable = false;
		private bool m_DeleteWhenFinished = false;

		public bool Loopable { get { return m_Loopable; } set { m_Loopable = value; } }
		public bool DeleteWhenFinished { get { return m_DeleteWhenFinished; } set { m_DeleteWhenFinished = value; } }
		public double TimeThroughAnim { get { return m_TimeThroughAnim; } set { m_TimeThroughAnim = value; } }

		/// <summary>
		/// The last key's time, 0 with no keys.
		/// </summary>
		public double MaxTime { get { return m_Keys.Count == 0 ? 0 : m_Keys[m_Keys.Count - 1].m_Time; } }

		/// <summary>
		/// The last key at or before TimeThroughAnim.
		/// </summary>
		public KeyData KeyDataPtr { get { return m_Keys[CurrentKeyID()]; } }

		public void Add(Vector4 _value, double _time)
		{
			KeyData key = new KeyData();
			key.m_iID = m_Keys.Count;
			key.m_Value = _value;
			key.m_Time = _time;
			m_Keys.Add(key);
			CalculatePercentages();
		}

		public void Clear()
		{
			m_Keys.Clear();
			m_TimeThroughAnim = 0;
		}

		public void CalculatePercentages()
		{
			foreach (KeyData key in m_Keys)
			{
				key.m_Percentage = MaxTime > 0 ? (float)(key.m_Time / MaxTime) : 0.0f;
			}
		}

		/// <summary>
		/// Moves the graph on by _ms milliseconds: a looping graph wraps, any other stops at
		/// MaxTime exactly.
		/// </summary>
		public void Update(double _ms)
		{
			m_TimeThroughAnim += _ms;

			if (m_TimeThroughAnim >= MaxTime)
			{
				if (m_Loopable && MaxTime > 0)
					m_TimeThroughAnim %= MaxTime;
				else
					m_TimeThroughAnim = MaxTime;
			}
		}

		public bool Finished()
		{
			return !m_Loopable && m_TimeThroughAnim >= MaxTime;
		}

		public int CurrentKeyID()
		{
			int id = 0;
			for (int i = 0; i < m_Keys.Count; i++)
			{
				if (m_Keys[i].m_Time <= m_TimeThroughAnim)
					id = i;
			}
			return id;
		}

		public Vector4 Value()
		{
			return ValueAt(m_TimeThroughAnim);
		}

		/// <summary>
		/// The value at _percent (clamped to 0..1) of MaxTime.
		/// </summary>
		public void GetValueAtPercent(float _percent, ref Vector4 _value)
		{
			_value = ValueAt(Mathf.Clamp01(_percent) * MaxTime);
		}

		private Vector4 ValueAt(double _time)
		{
			if (m_Keys.Count == 0)
				return new Vector4(0, 0, 0, 0);

			for (int i = 1; i < m_Keys.Count; i++)
			{
				if (_time < m_Keys[i].m_Time)
				{
					KeyData a = m_Keys[i - 1];
					KeyData b = m_Keys[i];
					float t = (float)((_time - a.m_Time) / (b.m_Time - a.m_Time));
					return Vector4.Lerp(a.m_Value, b.m_Value, Mathf.Clamp01(t));
				}
			}
			return m_Keys[m_Keys.Count - 1].m_Value;
		}
	}
}
