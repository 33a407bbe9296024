/*
 * Reads game definitions from XML text assets in Unity's Resources folder into in-memory lists of
 * mole types, level layouts, texture packs and level settings, then hands them out by index. Scan
 * must be called first. It loads the named asset and fills the mole, layout and texture-pack lists
 * in document order. It then calls ScanForLevelData, which loads the level file and fills the
 * level list. Both methods keep the last document and root in shared fields and only append to the
 * lists, so a second call adds another copy after the first set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Extensions;

public class Game_Data
{
	/// <summary>
	/// One image entry of a texture pack. Size starts at (-1,-1) and Rotation at 0, but Scan
	/// overwrites both from the Size and Rotation attributes of every entry it builds.
	/// </summary>
	public class TexturePackData
	{
		private float m_Rotation = 0;
		private string m_Type = string.Empty;
		private string m_Filename = string.Empty;
		private Vector2 m_Position = new Vector2(0,0);
		private Vector2 m_Size = new Vector2(-1,-1);

		public TexturePackData()
		{
		}

		public string Type   { get {return m_Type;} set {m_Type = value;} }
		public string Filename { get { return m_Filename; } set { m_Filename = value; } }
		public Vector2 Position { get { return m_Position; } set { m_Position = value; } }
		public float Rotation { get { return m_Rotation; } set { m_Rotation = value; } }
		public Vector2 Size { get { return m_Size; } set { m_Size = value; } }
	}

	public class TexturePack
	{
		private List<TexturePackData> m_Data = new List<TexturePackData>();
		
		public TexturePack()
		{
		}
		
		public List<TexturePackData> Data   { get {return m_Data;} }

		/// <summary>
		/// Returns the first entry, in list order, whose Type contains _type anywhere, ignoring
		/// case, so "tree" matches a Type of "PineTree". Returns null when nothing matches or the
		/// list is empty.
		/// </summary>
		public TexturePackData FindScenaryType(string _type)
		{
			foreach (TexturePackData t in m_Data)
			{
				if (t.Type.IndexOf(_type, StringComparison.OrdinalIgnoreCase) > -1)
				{
					return t;
				}
			}
			return null;
		}
	}

	public class LevelMoleData
	{
		private float m_Percentage = 0;
		private string m_Name = string.Empty;

		public LevelMoleData()
		{
		}

		public string Name   { get {return m_Name;} set {m_Name = value;} }
		public float Percentage { get { return m_Percentage; } set { m_Percentage = value; } }
	}

	/// <summary>
	/// Per-level pacing settings. PercentageNeeded defaults to 100, and the two Timing references
	/// stay null unless the level's Timings element has a Mole child.
	/// </summary>
	public class LevelTimings
	{
		private float m_StartTime;
		private float m_MaxStartTime;
		private float m_PercentageNeeded = 100f;
		private float m_WhiteFlagPercentage;
		private int m_FrenzyWaves;
		/// <summary>
		/// x, y, z and w hold the Single, Dual, Triple and Quad attribute values of an
		/// AllowMultiple element, in that order.
		/// </summary>
		private Vector4 m_MultiplePercentages = new Vector4(0f,0f,0f,0f);
		private float m_StartSpeed;
		private Timing m_StartTimeBetweenMoles;
		private Timing m_StartTimeMoleStaysFor;

		
		public LevelTimings()
		{
		}

		public class Timing
		{
			private float m_Value;
			private float m_MinimumValue;
			
			public Timing()
			{
			}

			public float Value { get { return m_Value; } set { m_Value = value; } }
			public float MinimumValue { get { return m_MinimumValue; } set { m_MinimumValue = value; } }
		}

		public float StartTime { get { return m_StartTime; } set { m_StartTime = value; } }
		public float MaxStartTime { get { return m_MaxStartTime; } set { m_MaxStartTime = value; } }
		public float PercentageNeeded { get { return m_PercentageNeeded; } set { m_PercentageNeeded = value; } }
		public float WhiteFlagPercentage { get { return m_WhiteFlagPercentage; } set { m_WhiteFlagPercentage = value; } }
		public int FrenzyWaves { get { return m_FrenzyWaves; } set { m_FrenzyWaves = value; } }
		public float StartSpeed { get { return m_StartSpeed; } set { m_StartSpeed = value; } }
		public Timing StartTimeBetweenMoles { get { return m_StartTimeBetweenMoles; } set { m_StartTimeBetweenMoles = value; } }
		public Timing StartTimeMoleStaysFor { get { return m_StartTimeMoleStaysFor; } set { m_StartTimeMoleStaysFor = value; } }
		public Vector4 MultiplePercentages { get { return m_MultiplePercentages; } set { m_MultiplePercentages = value; } }

	};

	public class LevelData 
	{
		private int m_LayoutID;
		private int m_Stage;
		private string m_Name = string.Empty;
		/// <summary>
		/// Scan and ScanForLevelData never fill this list.
		/// </summary>
		private List<int> m_LevelIDAllowed = new List<int>();
		private List<LevelMoleData> m_PercentageMoleData = new List<LevelMoleData>();
		private LevelTimings m_Timings = new LevelTimings();

		public LevelData()
		{
		}

		public string Name { get { return m_Name; } set { m_Name = value; } }
		public int LayoutID { get { return m_LayoutID; } set { m_LayoutID = value; } }
		public int Stage { get { return m_Stage; } set { m_Stage = value; } }
		public List<int> LevelIDAllowed { get { return m_LevelIDAllowed; } }
		public List<LevelMoleData> PercentageMoleData { get { return m_PercentageMoleData; } }
		public LevelTimings Timings { get { return m_Timings; } set { m_Timings = value; } }

	};

	public class LayoutItem
	{
		private string m_Resource = string.Empty;
		private Vector2 m_Position = new Vector2();
		private double m_Scale = 1f;
		private string m_Stage = string.Empty;

		public LayoutItem()
		{
		}

		public string Resource { get { return m_Resource; } set { m_Resource = value; } }
		public Vector2 Position { get { return m_Position; } set { m_Position = value; } }
		public double Scale { get { return m_Scale; } set { m_Scale = value; } }
		public string Stage { get { return m_Stage; } set { m_Stage = value; } }
	};

	public class LevelLayout 
	{
		private int m_ID;
		private int m_GameType;
		private string m_Name = string.Empty;
		private List<LayoutItem> m_Items = new List<LayoutItem>();
		
		public LevelLayout()
		{
		}
		
		public int ID { get {return m_ID;} set {m_ID = value;} }
		public int GameType { get { return m_GameType; } set { m_GameType = value; } }
		public string Name { get { return m_Name; } set { m_Name = value; } }
		public List<LayoutItem> Items { get { return m_Items; } }
		
	};

	public class Resource
	{
		private string m_Graphic = string.Empty;
		private Vector2 m_Offset = new Vector2(0f,0f);

		public Resource()
		{
		}

		public string Graphic { get { return m_Graphic; } set { m_Graphic = value; } }
		public Vector2 Offset { get { return m_Offset; } set { m_Offset = value; } }
	}

	public class MoleResource
	{
		private Resource m_Pouch = new Resource();
		private Resource m_Hat = new Resource();
		private Resource m_FaceNormal = new Resource();
		private Resource m_FaceHit = new Resource();
		
		public MoleResource() {
		}

		public Resource Pouch { get { return m_Pouch; } set { m_Pouch = value; } }
		public Resource Hat { get { return m_Hat; } set { m_Hat = value; } }
		public Resource FaceNormal { get { return m_FaceNormal; } set { m_FaceNormal = value; } }
		public Resource FaceHit { get { return m_FaceHit; } set { m_FaceHit = value; } }
	} 

	public class Mole
	{
		private int m_Points = 0;
		private int m_HitPoints = 0;
		private int m_HitTime = 0;
		private int m_MissedTime = 0;
		private int m_DisplayTime = 5;
		private string m_Name = string.Empty;
		private MoleResource m_Resource = new MoleResource();
		

		public Mole()
		{
		}

		public string Name { get { return m_Name; } set { m_Name = value; } }
		public MoleResource Resource { get { return m_Resource; } set { m_Resource = value; } }
		public int Points { get { return m_Points; } set { m_Points = value; } }
		public int HitPoints { get { return m_HitPoints; } set { m_HitPoints = value; } }
		public int HitTime { get { return m_HitTime; } set { m_HitTime = value; } }
		public int MissedTime { get { return m_MissedTime; } set { m_MissedTime = value; } }
		public int DisplayTime { get { return m_DisplayTime; } set { m_DisplayTime = value; } }
	}
	
	/// <summary>
	/// Holds the most recently parsed document and its Root element. Scan and each level file
	/// loaded by ScanForLevelData overwrite them.
	/// </summary>
	private XmlDocument m_pDocument;
	private XmlNode m_pRoot;
	
	private List<LevelData> m_LevelData = new List<LevelData>();
	private List<LevelLayout> m_LevelLayout = new List<LevelLayout>();
	private List<Mole> m_MoleData = new List<Mole>();
	private List<TexturePack> m_TexturePackList = new List<TexturePack>();

	public List<Mole> MoleList { get { return m_MoleData; } }
	public List<TexturePack> TexturePackList   { get {return m_TexturePackList;} }

	public LevelLayout LevelLayoutID(int _id)
	{
		// The passed id is replaced by the integer value of the running game's GameType. The Nth
		// layout in the file therefore serves the game type whose value is N.
		_id = (int)Game.m_pInstance.MainGame.GameType;
		return m_LevelLayout[_id];
	}

	public LevelData LevelDataID(int _id)
	{
		// Ids past the end fall back to the last level. For example, with 5 levels an id of 7
		// returns index 4. An empty list gives index -1 and throws, and negative ids are not
		// clamped.
		if (_id >= m_LevelData.Count)
			_id = m_LevelData.Count-1; // Use the last definition

		return m_LevelData[_id];
	}

	public Mole MoleDataID(int _id)
	{
		return m_MoleData[_id];
	}

	public void Scan(string _resource)
	{
		// The path is relative to a Resources folder and has no extension. A missing asset leaves
		// textAsset null, so reading its bytes throws.
		TextAsset textAsset = (TextAsset)Resources.Load(_resource, typeof(TextAsset));
		
		MemoryStream stream = new MemoryStream(textAsset.bytes);
		XmlTextReader xmlReader = new XmlTextReader(stream);
		// With no resolver, the reader does not fetch external entities or DTDs referenced by the
		// file.
		xmlReader.XmlResolver = null;

		m_pDocument = new XmlDocument();
		m_pDocument.Load(xmlReader);

		m_pRoot = m_pDocument.SelectSingleNode("Root");

		XmlNode items = null;
		XmlNode resources = null;
		Vector2 vecOffset = new Vector2();

		// definitions
		items = m_pRoot.SelectSingleNode("MoleData");
		// Each child of MoleData becomes one Mole. A missing attribute makes the indexer return
		// null, and InnerText then throws.
		foreach (XmlNode node in items)
		{
			Mole mole = new Mole();
			mole.Name = node.Attributes["Name"].InnerText;
			mole.Points = int.Parse(node.Attributes["Points"].InnerText);
			mole.HitPoints = int.Parse(node.Attributes["HitPoints"].InnerText);
			mole.MissedTime = int.Parse(node.Attributes["MissedTime"].InnerText);
			mole.HitTime = int.Parse(node.Attributes["HitTime"].InnerText);
			mole.DisplayTime = int.Parse(node.Attributes["DisplayTime"].InnerText);

			resources = node.SelectSingleNode("Resources");

			mole.Resource.Pouch.Graphic = resources.FindChildWithName("Base").Attributes["Name"].Value;
			mole.Resource.Hat.Graphic = resources.FindChildWithName("Hat").Attributes["Name"].Value;
			mole.Resource.FaceNormal.Graphic = resources.FindChildWithName("FaceNormal").Attributes["Name"].Value;
			mole.Resource.FaceHit.Graphic = resources.FindChildWithName("FaceHit").Attributes["Name"].Value;

			// Offsets are "x,y" strings, so "12,-5" gives (12,-5). Reusing vecOffset for all four
			// parts works because Vector2 is a value type and each assignment stores a copy.
			string [] values = resources.FindChildWithName("Base").Attributes["Offset"].Value.Split(',');
			vecOffset.x = float.Parse(values[0]);
			vecOffset.y = float.Parse(values[1]);
			mole.Resource.Pouch.Offset = vecOffset;

			values = resources.FindChildWithName("Hat").Attributes["Offset"].Value.Split(',');
			vecOffset.x = float.Parse(values[0]);
			vecOffset.y = float.Parse(values[1]);
			mole.Resource.Hat.Offset = vecOffset;

			values = resources.FindChildWithName("FaceNormal").Attributes["Offset"].Value.Split(',');
			vecOffset.x = float.Parse(values[0]);
			vecOffset.y = float.Parse(values[1]);
			mole.Resource.FaceNormal.Offset = vecOffset;

			values = resources.FindChildWithName("FaceHit").Attributes["Offset"].Value.Split(',');
			vecOffset.x = float.Parse(values[0]);
			vecOffset.y = float.Parse(values[1]);
			mole.Resource.FaceHit.Offset = vecOffset;

			m_MoleData.Add(mole);
		}

		// definitions
		items = m_pRoot.SelectSingleNode("LevelLayouts");
		// Each child of LevelLayouts is one layout, and each of that layout's children is one
		// placed item.
		foreach (XmlNode node in items.ChildNodes)
		{
			LevelLayout layout = new LevelLayout();

			layout.ID = int.Parse(node.Attributes["ID"].InnerText);
			layout.Name = node.Attributes["Name"].InnerText;
			layout.GameType = int.Parse(node.Attributes["GameType"].InnerText);

			foreach (XmlNode nodeItems in node.ChildNodes)
			{
				LayoutItem item = new LayoutItem();

				item.Resource = nodeItems.Attributes["Resource"].InnerText;
				// Scale is parsed as a double, unlike the float position values.
				item.Scale = double.Parse(nodeItems.Attributes["Scale"].InnerText);
				item.Stage = nodeItems.Attributes["Stage"].InnerText;

				string [] position = nodeItems.Attributes["Position"].InnerText.Split(',');
				Vector2 pos = new Vector2(float.Parse(position[0]), float.Parse(position[1]));
				// Every item is moved 30 units along y after parsing, so a Position of "100,200"
				// is stored as (100,230).
				pos.y += 30f;

				item.Position = pos;

				layout.Items.Add(item);
			}
			m_LevelLayout.Add(layout);
		}

		// Texture packs
		// Definitions
		items = m_pRoot.SelectSingleNode("TexturePacks");
		// Each child of TexturePacks becomes a TexturePack whose entries keep file order.
		// FindScenaryType searches them in that order.
		foreach (XmlNode node in items.ChildNodes)
		{
			TexturePack pack = new TexturePack();

			foreach (XmlNode nodeItems in node.ChildNodes)
			{
				if (node != null)
				{
					TexturePackData data = new TexturePackData();

					data.Type = nodeItems.Attributes["Type"].InnerText;
					data.Filename = nodeItems.Attributes["Filename"].InnerText;
					data.Position = Util.Parse2(nodeItems.Attributes["Position"].InnerText);
					data.Size = Util.Parse2(nodeItems.Attributes["Size"].InnerText);
					// Rotation is parsed as an int and widened to float. A value like "90" loads,
					// while "90.5" throws a FormatException.
					data.Rotation = int.Parse(nodeItems.Attributes["Rotation"].InnerText);
					
					pack.Data.Add(data);
				}
			}
			TexturePackList.Add(pack);
		}
		
		// The reader can be closed here because XmlDocument.Load has already built the whole tree
		// in memory.
		xmlReader.Close();

		// Level data comes from a separate asset and is loaded only after the other lists are
		// filled.
		ScanForLevelData();
	}

	public void ScanForLevelData()
	{
		XmlNode node = null;
		// Loads assets named leveldataN for N from 0 up to the loop bound. With a bound of 1, only
		// leveldata0 is read.
		for (int i = 0; i < 1; i++)
		{
			string resource = "leveldata" + i.ToString();

			TextAsset textAsset = (TextAsset)Resources.Load(resource, typeof(TextAsset));
			
			MemoryStream stream = new MemoryStream(textAsset.bytes);
			XmlTextReader xmlReader = new XmlTextReader(stream);
			xmlReader.XmlResolver = null;

			m_pDocument = new XmlDocument();
			m_pDocument.Load(xmlReader);
			
			m_pRoot = m_pDocument.SelectSingleNode("Root");
			
			// definitions
			node = m_pRoot.SelectSingleNode("Levels");
			XmlNode nodeData = null, nodeTiming = null;
			// Each child of Levels gives one LevelData, so list indices follow element order,
			// which LevelDataID relies on.
			foreach (XmlNode itemNode in node.ChildNodes)
			{

				LevelData item = new LevelData();
				item.Name = itemNode.Attributes["Name"].InnerText;

				LevelTimings timings = new LevelTimings();

				// A level without a Timings element keeps the default LevelTimings created by
				// LevelData. It also gets no mole percentages, because the Moles section is read
				// only inside this branch.
				XmlNode timingNode = itemNode.SelectSingleNode("Timings");
				
				if (timingNode != null)
				{
					// Children are matched by element name. Other names are skipped, and a
					// repeated name overwrites the values set by the earlier one.
					for (int j = 0; j < timingNode.ChildNodes.Count; j++)
					{
						nodeTiming = timingNode.ChildNodes[j];
						if (nodeTiming != null)
						{
							if (nodeTiming.Name == "Start")
							{
								timings.MaxStartTime = float.Parse(nodeTiming.Attributes["MaxTime"].InnerText);
								timings.StartTime = float.Parse(nodeTiming.Attributes["Time"].InnerText);
								timings.StartSpeed = float.Parse(nodeTiming.Attributes["Speed"].InnerText);
								timings.PercentageNeeded = float.Parse(nodeTiming.Attributes["PercentageNeeded"].InnerText);
								timings.WhiteFlagPercentage = float.Parse(nodeTiming.Attributes["WhiteFlag"].InnerText);
								timings.FrenzyWaves = int.Parse(nodeTiming.Attributes["FrenzyWaves"].InnerText);
							}

							if (nodeTiming.Name == "Mole")
							{
								timings.StartTimeBetweenMoles = new LevelTimings.Timing();
								timings.StartTimeBetweenMoles.Value = float.Parse(nodeTiming.Attributes["TimeBetween"].InnerText);
								// Both minimum values are always set to 0 here, because the XML
								// supplies no minimum.
								timings.StartTimeBetweenMoles.MinimumValue = 0;
								timings.StartTimeMoleStaysFor = new LevelTimings.Timing();
								// The stay time comes from the TimeStaysForPercentage attribute
								// and is stored as given, without conversion.
								timings.StartTimeMoleStaysFor.Value = float.Parse(nodeTiming.Attributes["TimeStaysForPercentage"].InnerText);
								timings.StartTimeMoleStaysFor.MinimumValue = 0;
							}

							if (nodeTiming.Name == "AllowMultiple")
							{
								Vector4 vec;
								vec = new Vector4();

								vec.x = float.Parse(nodeTiming.Attributes["Single"].InnerText);
								vec.y = float.Parse(nodeTiming.Attributes["Dual"].InnerText);
								vec.z = float.Parse(nodeTiming.Attributes["Triple"].InnerText);
								vec.w = float.Parse(nodeTiming.Attributes["Quad"].InnerText);
								
								timings.MultiplePercentages = vec;
							}
						}


					}

					item.Timings = timings;

					// Mole
					nodeData = itemNode.SelectSingleNode("Moles");

					if (nodeData != null)
					{
						// The child's element name itself becomes the mole name. For example,
						// <Digger PercentageAppear="40"/> gives Name "Digger" and Percentage 40.
						for (int j = 0; j < nodeData.ChildNodes.Count; j++)
						{
							LevelMoleData data = new LevelMoleData();
							data.Name = nodeData.ChildNodes[j].Name;
							data.Percentage = float.Parse(nodeData.ChildNodes[j].Attributes["PercentageAppear"].InnerText);
							item.PercentageMoleData.Add(data);
						}

					}
				}

				// Every Levels child is added, whether or not it had timings, so indices stay
				// aligned with the file.
				m_LevelData.Add(item);
			}
			
			xmlReader.Close();
		}
	}
}
