using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A range of floats to draw from.
/// </summary>
public class minmaxFloat
{
	public float m_Min;
	public float m_Max;

	public minmaxFloat() {}

	public minmaxFloat(float _min, float _max)
	{
		Set(_min, _max);
	}

	public void Set(float _min, float _max)
	{
		m_Min = _min;
		m_Max = _max;
	}

	public float Random()
	{
		return UnityEngine.Random.Range(m_Min, m_Max);
	}
}

/// <summary>
/// Speed ranges along x and y, in design-space units per second.
/// </summary>
public class minmaxVector2
{
	public minmaxFloat m_X;
	public minmaxFloat m_Y;

	public minmaxVector2(minmaxFloat _x, minmaxFloat _y)
	{
		m_X = _x;
		m_Y = _y;
	}
}

/// <summary>
/// Particles sent out from Position, each living a time drawn from Life and moving at a speed
/// drawn from Direction. The alpha, scale and colour tables run over a particle's life as 0 to 1.
/// </summary>
public class UIParticleSystem
{
	private class Particle
	{
		public Vector2 m_Position;
		public Vector2 m_Speed;
		public float m_Age;
		public float m_Life;
	}

	private List<Particle> m_Particles = new List<Particle>();
	private Sprite m_Sprite = new Sprite();
	private Graph.CLinear m_AlphaTable = null;
	private Graph.CLinear m_ScaleTable = null;
	private Graph.CLinear m_ColourTable = null;
	private int m_Count = 0;
	private bool m_Loop = true;
	private minmaxFloat m_Life = new minmaxFloat(1.0f, 1.0f);
	private minmaxVector2 m_Direction = new minmaxVector2(new minmaxFloat(0, 0), new minmaxFloat(0, 0));
	private Vector2 m_Position = new Vector2(0, 0);

	public int Count { get { return m_Count; } set { m_Count = value; } }
	/// <summary>
	/// On: a dead particle starts again at once, so the system never ends.
	/// </summary>
	public bool Loop { get { return m_Loop; } set { m_Loop = value; } }
	/// <summary>
	/// In seconds.
	/// </summary>
	public minmaxFloat Life { get { return m_Life; } }
	public minmaxVector2 Direction { get { return m_Direction; } set { m_Direction = value; } }
	public Vector2 Position { get { return m_Position; } set { m_Position = value; } }

	public void SetTexture(string _name)
	{
		m_Sprite.Load(_name);
		m_Sprite.Origin = enums._ORIGIN.Center;
	}

	public void AddAlphaTable(Graph.CLinear _table) { m_AlphaTable = _table; }
	public void AddScaleTable(Graph.CLinear _table) { m_ScaleTable = _table; }
	public void AddColourTable(Graph.CLinear _table) { m_ColourTable = _table; }

	/// <summary>
	/// Starts a burst: Count new particles at Position.
	/// </summary>
	public void Reset()
	{
		m_Particles.Clear();
		for (int i = 0; i < m_Count; i++)
		{
			Particle particle = new Particle();
			Spawn(particle);
			m_Particles.Add(particle);
		}
	}

	private void Spawn(Particle _particle)
	{
		_particle.m_Position = m_Position;
		_particle.m_Speed = new Vector2(m_Direction.m_X.Random(), m_Direction.m_Y.Random());
		_particle.m_Age = 0.0f;
		_particle.m_Life = m_Life.Random();
	}

	/// <summary>
	/// With _update the particles age by this frame's time and move; the living ones are drawn.
	/// A looping system starts itself and renews its dead particles.
	/// </summary>
	public void Render(bool _update)
	{
		if (m_Loop && m_Particles.Count == 0)
			Reset();

		foreach (Particle particle in m_Particles)
		{
			if (_update && particle.m_Age < particle.m_Life)
			{
				particle.m_Age += Game.m_pInstance.FrameTick;
				particle.m_Position += particle.m_Speed * Game.m_pInstance.FrameTick;
			}

			if (particle.m_Age >= particle.m_Life)
			{
				if (!m_Loop)
					continue;
				Spawn(particle);
			}

			float age = particle.m_Life > 0 ? particle.m_Age / particle.m_Life : 1.0f;
			Vector4 value = new Vector4(1, 1, 1, 1);
			if (m_AlphaTable != null) { m_AlphaTable.GetValueAtPercent(age, ref value); m_Sprite.Alpha = value.x; }
			if (m_ScaleTable != null) { m_ScaleTable.GetValueAtPercent(age, ref value); m_Sprite.Scale = value.x; }
			if (m_ColourTable != null) { m_ColourTable.GetValueAtPercent(age, ref value); m_Sprite.Colour = new Color(value.x, value.y, value.z, 1.0f); }

			m_Sprite.Position = particle.m_Position;
			m_Sprite.Render(false);
		}
	}
}
