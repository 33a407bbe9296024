// Stand-in for the Unity engine: objects, resources from a folder, silent audio, saved settings, touch input, and a draw call that draws nothing.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			System.Console.WriteLine(message);
		}
	}

	// Set by the host.
	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	// Set by the host each frame.
	public static class Time
	{
		public static float deltaTime;
	}

	public static class Application
	{
		// The host ends its loop once this is set.
		public static bool QuitRequested;

		public static void Quit()
		{
			QuitRequested = true;
		}
	}

	public class Object
	{
		public string name;
	}

	public class TextAsset : Object
	{
		private byte[] m_Bytes;

		public TextAsset(byte[] bytes)
		{
			m_Bytes = bytes;
		}

		public byte[] bytes
		{
			get { return m_Bytes; }
		}

	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	// Only a name: no sound is ever played.
	public class AudioClip : Object
	{
	}

	public static class Resources
	{
		// The folder that holds the game's resources.
		public static string Folder = "Resources";

		private static readonly string[] s_TextExtensions = { ".xml", ".txt" };
		private static readonly string[] s_ImageExtensions = { ".png" };
		private static readonly string[] s_SoundExtensions = { ".wav", ".ogg", ".mp3" };

		// Text first, then an image, then a sound.
		public static Object Load(string path)
		{
			Object found = LoadText(path);
			if (found == null)
			{
				found = LoadTexture(path);
			}
			if (found == null)
			{
				found = LoadSound(path);
			}
			return found;
		}

		// null when no file of that kind is there.
		public static Object Load(string path, System.Type type)
		{
			if (type == null || type == typeof(Object))
			{
				return Load(path);
			}
			if (type == typeof(TextAsset))
			{
				return LoadText(path);
			}
			if (type == typeof(Texture2D) || type == typeof(Texture))
			{
				return LoadTexture(path);
			}
			if (type == typeof(AudioClip))
			{
				return LoadSound(path);
			}
			return null;
		}

		private static TextAsset LoadText(string path)
		{
			string file = FindFile(path, s_TextExtensions);
			if (file == null)
			{
				return null;
			}
			TextAsset asset = new TextAsset(File.ReadAllBytes(file));
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		// The size comes from the PNG header: width and height, big-endian, at bytes 16 to 23.
		private static Texture2D LoadTexture(string path)
		{
			string file = FindFile(path, s_ImageExtensions);
			if (file == null)
			{
				return null;
			}
			byte[] header = File.ReadAllBytes(file);
			if (header.Length < 24 || header[0] != 0x89 || header[1] != 'P' || header[2] != 'N' || header[3] != 'G'
				|| header[12] != 'I' || header[13] != 'H' || header[14] != 'D' || header[15] != 'R')
			{
				throw new InvalidDataException("Not a PNG image: " + file);
			}
			Texture2D texture = new Texture2D(ReadBigEndian(header, 16), ReadBigEndian(header, 20));
			texture.name = Path.GetFileNameWithoutExtension(file);
			return texture;
		}

		private static AudioClip LoadSound(string path)
		{
			string file = FindFile(path, s_SoundExtensions);
			if (file == null)
			{
				return null;
			}
			AudioClip clip = new AudioClip();
			clip.name = Path.GetFileNameWithoutExtension(file);
			return clip;
		}

		private static int ReadBigEndian(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}

		// The path with one of the extensions added, or null.
		private static string FindFile(string path, string[] extensions)
		{
			string basePath = Path.Combine(Folder, path.Replace('/', Path.DirectorySeparatorChar));
			foreach (string extension in extensions)
			{
				if (File.Exists(basePath + extension))
				{
					return basePath + extension;
				}
			}
			return null;
		}
	}

	public class GameObject : Object
	{
		private static readonly List<GameObject> s_All = new List<GameObject>();

		private readonly List<Component> m_Components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			s_All.Add(this);
		}

		// The first registered object with that name, or null.
		public static GameObject Find(string name)
		{
			foreach (GameObject gameObject in s_All)
			{
				if (gameObject.name == name)
				{
					return gameObject;
				}
			}
			return null;
		}

		// Forgets every registered object.
		public static void DestroyAll()
		{
			s_All.Clear();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			m_Components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component component in m_Components)
			{
				T found = component as T;
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		// The first AudioSource, as the old Unity property gave.
		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
	}

	// Plays silently: it only remembers what it was told.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;

		private bool m_Playing;

		public bool isPlaying
		{
			get { return m_Playing; }
		}

		public void Play()
		{
			m_Playing = true;
		}

		public void Stop()
		{
			m_Playing = false;
		}
	}

	public class GUIStyle
	{
		public int fontSize;
	}

	// Values kept in a text file, one per line: "i<TAB>key<TAB>value" or "s<TAB>key<TAB>value",
	// with backslash, tab, newline and carriage return escaped. Read on first use, written by Save.
	public static class PlayerPrefs
	{
		private static string s_FilePath = "playerprefs.txt";
		private static Dictionary<string, object> s_Values;

		// Setting it forgets what was loaded, so the next call reads that file afresh.
		public static string FilePath
		{
			get { return s_FilePath; }
			set
			{
				s_FilePath = value;
				s_Values = null;
			}
		}

		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			if (Values().TryGetValue(key, out value) && value is int)
			{
				return (int)value;
			}
			return defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values()[key] = value ?? "";
		}

		public static string GetString(string key)
		{
			return GetString(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			if (Values().TryGetValue(key, out value) && value is string)
			{
				return (string)value;
			}
			return defaultValue;
		}

		public static bool HasKey(string key)
		{
			return Values().ContainsKey(key);
		}

		public static void Save()
		{
			Dictionary<string, object> values = Values();
			List<string> keys = new List<string>(values.Keys);
			keys.Sort(System.StringComparer.Ordinal);
			StringBuilder text = new StringBuilder();
			foreach (string key in keys)
			{
				object value = values[key];
				if (value is int)
				{
					text.Append("i\t").Append(Escape(key)).Append('\t').Append(((int)value).ToString(CultureInfo.InvariantCulture));
				}
				else
				{
					text.Append("s\t").Append(Escape(key)).Append('\t').Append(Escape((string)value));
				}
				text.Append('\n');
			}
			string folder = Path.GetDirectoryName(Path.GetFullPath(s_FilePath));
			if (!string.IsNullOrEmpty(folder))
			{
				Directory.CreateDirectory(folder);
			}
			File.WriteAllText(s_FilePath, text.ToString());
		}

		private static Dictionary<string, object> Values()
		{
			if (s_Values == null)
			{
				s_Values = new Dictionary<string, object>();
				if (File.Exists(s_FilePath))
				{
					foreach (string line in File.ReadAllLines(s_FilePath))
					{
						string[] parts = line.Split('\t');
						if (parts.Length != 3)
						{
							continue;
						}
						string key = Unescape(parts[1]);
						int number;
						if (parts[0] == "i" && int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
						{
							s_Values[key] = number;
						}
						else if (parts[0] == "s")
						{
							s_Values[key] = Unescape(parts[2]);
						}
					}
				}
			}
			return s_Values;
		}

		private static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string s)
		{
			StringBuilder result = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					switch (s[i])
					{
						case 't':
							result.Append('\t');
							break;
						case 'n':
							result.Append('\n');
							break;
						case 'r':
							result.Append('\r');
							break;
						default:
							result.Append(s[i]);
							break;
					}
				}
				else
				{
					result.Append(s[i]);
				}
			}
			return result.ToString();
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId;
		// Screen pixels, y from the bottom.
		public Vector2 position;
		public TouchPhase phase;
	}

	// Filled by the host each frame.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];

		public static int touchCount
		{
			get { return touches == null ? 0 : touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}

	public static class Graphics
	{
		/// <summary>
		/// Told of every draw, for a test that looks at what a frame shows.
		/// </summary>
		public static System.Action<Rect, Texture, Color> Drawn;

		// No renderer is written: this draws nothing and only tells Drawn.
		public static void DrawTexture(Rect screenRect, Texture texture, Rect sourceRect, int leftBorder, int rightBorder, int topBorder, int bottomBorder, Color color)
		{
			if (Drawn != null)
				Drawn(screenRect, texture, color);
		}
	}
}
