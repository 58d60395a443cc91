// Stand-in for the Unity engine, the host program that loads the game's scripts: only the members
// that src/, the example and the tests call. Host runs the frames and scenes that Unity would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		
		/// <summary>
		/// This stub overloads no ==, so a destroyed object still compares unequal to null, unlike
		/// Unity, where == null is true once it is destroyed; only this bool test matches.
		/// </summary>
		public static implicit operator bool(Object o)
		{
			return o != null && !o.destroyed;
		}
		
		/// <summary>
		/// Copies the hierarchy with its components; fields that point inside it point at the copies.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			// Only a GameObject can be passed here, and every instance field is copied, private
			// ones too; Unity also clones a component, returning the copy, and copies only
			// serialized fields.
			GameObject copy = ((GameObject)original).copy(copies, null);
			foreach (KeyValuePair<Object, Object> pair in copies)
			{
				for (Type t = pair.Key.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour) && t != typeof(GameObject) && t != typeof(Transform); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(pair.Key);
						f.SetValue(pair.Value, v is Object o && copies.ContainsKey(o) ? copies[o] : v);
					}
				}
			}
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		
		public static void Destroy(Object obj)
		{
			// The object leaves the scene at once, and passing a component throws on the cast;
			// Unity removes a component alone and delays destruction until after the current
			// Update loop.
			GameObject go = (GameObject)obj;
			go.transform.parent?.children.Remove(go.transform);
			go.remove(true);
		}
	}
	
	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool active = true;
		
		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			scene.Add(this);
		}
		
		public Transform transform
		{
			get { return (Transform)components[0]; }
		}
		
		public GameObject gameObject
		{
			get { return this; }
		}
		
		public static GameObject Find(string name)
		{
			return scene.Find(o => o.active && o.name == name);
		}
		
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that is not defined gives an empty array in this stub, unlike Unity, which
			// throws.
			return scene.FindAll(o => o.active && o.tag == tag).ToArray();
		}
		
		public T GetComponent<T>() where T : Component
		{
			return (T)components.Find(c => c is T);
		}
		
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		
		public void BroadcastMessage(string methodName)
		{
			// A method that no component has is ignored here, while Unity's default option logs an
			// error.
			foreach (Component c in components.ToArray())
			{
				if (c is MonoBehaviour m)
				{
					Host.call(m, methodName);
				}
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.BroadcastMessage(methodName);
			}
		}
		
		internal GameObject copy(Dictionary<Object, Object> copies, Transform parent)
		{
			GameObject o = new GameObject(name);
			o.tag = tag;
			o.active = active;
			copies[this] = o;
			copies[transform] = o.transform;
			o.transform.local = transform.local;
			o.transform.localRotation = transform.localRotation;
			o.transform.parentT = parent;
			parent?.children.Add(o.transform);
			for (int i = 1; i < components.Count; i++)
			{
				Component c = (Component)Activator.CreateInstance(components[i].GetType());
				c.gameObject = o;
				o.components.Add(c);
				copies[components[i]] = c;
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.copy(copies, o.transform);
			}
			return o;
		}
		
		/// <summary>
		/// Takes the object and its children out of the scene, destroyed or kept as a prefab.
		/// </summary>
		internal void remove(bool destroy)
		{
			scene.Remove(this);
			destroyed = destroy;
			components.ForEach(c => c.destroyed = destroy);
			foreach (Transform child in transform.children)
			{
				child.gameObject.remove(destroy);
			}
		}
	}
	
	public class Component : Object
	{
		public GameObject gameObject;
		
		public Transform transform
		{
			get { return gameObject.transform; }
		}
	}
	
	public class Transform : Component
	{
		internal Vector3 local;
		internal Quaternion localRotation = Quaternion.identity;
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		
		public Vector3 position
		{
			get { return parentT == null ? local : parentT.position + parentT.rotation * local; }
			set { local = parentT == null ? value : parentT.rotation.inverse() * (value - parentT.position); }
		}
		
		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : parentT.rotation.inverse() * value; }
		}
		
		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}
		
		/// <summary>
		/// Keeps the world position and rotation, as Unity does.
		/// </summary>
		public Transform parent
		{
			get { return parentT; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				parentT?.children.Remove(this);
				parentT = value;
				value?.children.Add(this);
				position = p;
				rotation = r;
			}
		}
		
		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}
	}
	
	public class MonoBehaviour : Component
	{
		internal bool started;
		
		public void Invoke(string methodName, float time)
		{
			Host.invokes.Add(new KeyValuePair<float, Action>(Time.time + time, () => Host.call(this, methodName)));
		}
	}
	
	public class GUITexture : Component
	{
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		
		/// <summary>
		/// The screen rect is the transform's position times the screen size, plus pixelInset.
		/// </summary>
		public bool HitTest(Vector2 screenPosition)
		{
			float x = transform.position.x * Screen.width + pixelInset.x;
			float y = transform.position.y * Screen.height + pixelInset.y;
			return screenPosition.x >= x && screenPosition.x < x + pixelInset.width
				&& screenPosition.y >= y && screenPosition.y < y + pixelInset.height;
		}
	}
	
	public struct Vector2
	{
		public float x, y;
		
		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}
	
	public struct Vector3
	{
		public float x, y, z;
		
		public static readonly Vector3 forward = new Vector3(0, 0, 1);
		
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		
		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z)
		{
		}
		
		internal N.Vector3 numerics
		{
			get { return new N.Vector3(x, y, z); }
		}
		
		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.numerics + b.numerics);
		}
		
		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.numerics - b.numerics);
		}
		
		public static Vector3 operator *(float d, Vector3 a)
		{
			return new Vector3(d * a.numerics);
		}
		
		public override string ToString()
		{
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
		}
	}
	
	public struct Quaternion
	{
		internal N.Quaternion q;
		
		public static readonly Quaternion identity = new Quaternion { q = N.Quaternion.Identity };
		
		/// <summary>
		/// Degrees, applied in Unity's order: z, then x, then y.
		/// </summary>
		public static Quaternion Euler(float x, float y, float z)
		{
			float rad = MathF.PI / 180f;
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * rad, x * rad, z * rad) };
		}
		
		public Vector3 eulerAngles
		{
			get
			{
				float deg = 180f / MathF.PI;
				float x = MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1f, 1f));
				float y = MathF.Atan2(2 * (q.W * q.Y + q.X * q.Z), 1 - 2 * (q.X * q.X + q.Y * q.Y));
				float z = MathF.Atan2(2 * (q.W * q.Z + q.X * q.Y), 1 - 2 * (q.X * q.X + q.Z * q.Z));
				return new Vector3(degrees(x * deg), degrees(y * deg), degrees(z * deg));
			}
		}
		
		static float degrees(float a)
		{
			return (a % 360f + 360f) % 360f;
		}
		
		internal Quaternion inverse()
		{
			return new Quaternion { q = N.Quaternion.Inverse(q) };
		}
		
		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion { q = a.q * b.q };
		}
		
		public static Vector3 operator *(Quaternion r, Vector3 v)
		{
			return new Vector3(N.Vector3.Transform(v.numerics, r.q));
		}
	}
	
	public struct Rect
	{
		public float x, y, width, height;
		
		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
	
	public struct Color
	{
		public float r, g, b, a;
		
		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}
	
	public static class Screen
	{
		/// <summary>
		/// Assignable in this stub; Unity's Screen.width and height are read-only.
		/// </summary>
		public static int width = 800;
		public static int height = 480;
	}
	
	public static class Random
	{
		static System.Random random = new System.Random();
		
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}
	
	public static class Time
	{
		/// <summary>
		/// Writable here, unlike Unity's read-only Time.time; Host advances it.
		/// </summary>
		public static float time;
	}
	
	public enum SystemLanguage
	{
		Chinese,
		English,
		Unknown
	}
	
	public static class Application
	{
		/// <summary>
		/// Writable here, unlike Unity's read-only property.
		/// </summary>
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-game");
		
		public static SystemLanguage systemLanguage
		{
			get
			{
				// Every language but Chinese and English gives Unknown here, unlike Unity, which
				// names many more.
				switch (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
				case "zh":
					return SystemLanguage.Chinese;
				case "en":
					return SystemLanguage.English;
				default:
					return SystemLanguage.Unknown;
				}
			}
		}
	}
	
	/// <summary>
	/// Stand-in only: what Unity's player loop does. Each frame lasts frameTime seconds.
	/// </summary>
	public static class Host
	{
		public const float frameTime = 0.125f;
		internal static List<KeyValuePair<float, Action>> invokes = new List<KeyValuePair<float, Action>>();
		
		/// <summary>
		/// Advances Time.time, calls Start once on each new MonoBehaviour, then Update on each, then
		/// every Invoke whose time has come.
		/// </summary>
		public static void frame()
		{
			Time.time += frameTime;
			List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
			foreach (GameObject o in GameObject.scene.FindAll(o => o.active))
			{
				o.components.ForEach(c => { if (c is MonoBehaviour m) behaviours.Add(m); });
			}
			foreach (MonoBehaviour m in behaviours.FindAll(m => !m.started))
			{
				m.started = true;
				call(m, "Start");
			}
			behaviours.ForEach(m => call(m, "Update"));
			List<KeyValuePair<float, Action>> due = invokes.FindAll(i => i.Key <= Time.time);
			invokes.RemoveAll(due.Contains);
			due.ForEach(i => i.Value());
		}
		
		internal static void call(MonoBehaviour m, string methodName)
		{
			if (m)
			{
				m.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(m, null);
			}
		}
		
		public static void newScene()
		{
			Array.ForEach(GameObject.scene.ToArray(), o => o.remove(true));
			invokes.Clear();
			Time.time = 0;
		}
		
		/// <summary>
		/// Takes an object and its children out of the scene, as a prefab asset.
		/// </summary>
		public static GameObject prefab(GameObject o)
		{
			o.remove(false);
			return o;
		}
	}
}
