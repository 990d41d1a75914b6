// Stand-in for the Unity engine: the player. It loads the levels that the host registers, sends the
// messages in Unity's order, runs the frames and reads the start's commands from a text reader.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Player {
		// each level's builder creates its objects; Awake is held back until it returns
		public static Dictionary<int, Action> Levels = new Dictionary<int, Action>();
		public static TextWriter Out = Console.Out;
		public static int Level { get; private set; }
		public static bool Quitted { get; private set; }

		private class Invocation {
			public MonoBehaviour Behaviour;
			public string Method;
			public float Time;
			public float Rate;
		}

		private static List<GameObject> objects = new List<GameObject>();
		private static List<Component> components = new List<Component>();
		private static List<Invocation> invokes = new List<Invocation>();
		private static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		private static Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		private static bool building;
		private static int frame;
		internal static int? pendingLevel;

		// starts the run at level 0
		public static void Start() {
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			PlayerPrefs.Reset();
			Input.button = false;
			Input.held.Clear();
			AudioListener.pause = false;
			Quitted = false;
			pendingLevel = null;
			frame = 0;
			Load(0);
		}

		public static void Run(TextReader input) {
			Start();
			string line;
			while (!Quitted && (line = input.ReadLine()) != null)
				Execute(line);
		}

		// one command of the start; false once the game has quit
		public static bool Execute(string line) {
			string[] w = line.Split('#')[0].Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			switch (w.Length == 0 ? string.Empty : w[0]) {
			case "wait":
				Frames((int)Math.Round(float.Parse(w[1]) / Time.deltaTime));
				break;
			case "press":
				Input.pointer = Pixel(w);
				Input.button = true;
				Frames(1);
				break;
			case "drag":
				Vector3 p = Pixel(w);
				Input.move = p - Input.pointer;
				Input.pointer = p;
				Input.button = true;
				Frames(1);
				break;
			case "release":
				Input.button = false;
				Frames(1);
				break;
			case "click":
				Execute("press " + w[1] + " " + w[2]);
				Execute("release");
				break;
			case "key":
				Input.held.Add(Key(w));
				Frames(1);
				Execute("free " + w[1]);
				break;
			case "hold":
				Input.held.Add(Key(w));
				Frames(1);
				break;
			case "free":
				Input.held.Remove(Key(w));
				Input.released.Add(Key(w));
				Frames(1);
				break;
			case "scroll":
				Input.scroll = float.Parse(w[1]);
				Frames(1);
				break;
			case "screen":
				PrintScreen();
				break;
			case "":
				break;
			default:
				Print("unknown command " + w[0]);
				break;
			}
			Out.Flush();
			return !Quitted;
		}

		private static Vector3 Pixel(string[] w) { return new Vector3(float.Parse(w[1]), float.Parse(w[2]), 0f); }

		private static KeyCode Key(string[] w) { return (KeyCode)Enum.Parse(typeof(KeyCode), w[1]); }

		private static void Frames(int n) {
			for (int i = 0; i < n && !Quitted; i++)
				Frame();
		}

		// input, Start, Update, invokes, collisions, destroys, then a pending level load
		private static void Frame() {
			Time.time = frame * Time.deltaTime;
			Time.timeSinceLevelLoad = Time.time - levelStart;
			MonoBehaviour[] live = components.OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour b in live)
				if (b && b.enabled && !b.started) {
					b.started = true;
					b.Call("Start");
				}
			foreach (MonoBehaviour b in live)
				if (b && b.enabled && b.started)
					b.Call("Update");
			foreach (Invocation i in invokes.ToArray())
				if (i.Time <= Time.time + 0.001f && invokes.Contains(i)) {
					if (i.Rate > 0f)
						i.Time += i.Rate;
					else
						invokes.Remove(i);
					i.Behaviour.Call(i.Method);
				}
			Collisions();
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time + 0.001f) {
					destroys.Remove(d);
					DestroyNow(d.Key);
				}
			frame++;
			Input.released.Clear();
			Input.move = Vector2.zero;
			Input.scroll = 0f;
			if (pendingLevel != null) {
				int level = pendingLevel.Value;
				pendingLevel = null;
				Load(level);
			}
		}

		private static float levelStart;

		private static void Load(int level) {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			components.Clear();
			invokes.Clear();
			destroys.Clear();
			touching.Clear();
			Level = level;
			levelStart = Time.time = frame * Time.deltaTime;
			Time.timeSinceLevelLoad = 0f;
			building = true;
			Levels[level]();
			building = false;
			foreach (Component c in components.ToArray())
				Awake(c);
		}

		private static void Awake(Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b && !b.awoken) {
				b.awoken = true;
				b.Call("Awake");
			}
			// a source set to play on awake plays its clip
			AudioSource a = c as AudioSource;
			if (a && a.playOnAwake && a.clip)
				a.PlayOneShot(a.clip);
		}

		internal static void Register(GameObject go) {
			go.inLevel = true;
			objects.Add(go);
		}

		internal static void Register(Component c) {
			if (!c.gameObject.inLevel)
				return;
			components.Add(c);
			if (!building)
				Awake(c);
		}

		// keeps an object and its children out of the level: no messages, not found, not hit
		public static GameObject Prefab(GameObject go) {
			foreach (GameObject g in Tree(go)) {
				g.inLevel = false;
				objects.Remove(g);
				components.RemoveAll(c => c.gameObject == g);
			}
			return go;
		}

		private static List<GameObject> Tree(GameObject go) {
			List<GameObject> tree = new List<GameObject> { go };
			foreach (Transform child in go.transform.children)
				tree.AddRange(Tree(child.gameObject));
			return tree;
		}

		// copies the original's hierarchy; fields that point into it point at the copy
		internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = source.Copy(null, map);
			foreach (Object o in map.Values)
				if (o is Component c)
					Remap(c, map);
			if (position != null) {
				copy.transform.position = position.Value;
				copy.transform.rotation = rotation;
			}
			List<GameObject> tree = Tree(copy);
			foreach (GameObject g in tree)
				Register(g);
			foreach (GameObject g in tree)
				components.AddRange(g.components);
			if (!building)
				foreach (GameObject g in tree)
					foreach (Component c in g.components)
						Awake(c);
			return map[original];
		}

		private static void Remap(Component c, Dictionary<Object, Object> map) {
			FieldInfo[] list;
			if (!fields.TryGetValue(c.GetType(), out list)) {
				List<FieldInfo> found = new List<FieldInfo>();
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					found.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(f => typeof(Object).IsAssignableFrom(f.FieldType)));
				fields[c.GetType()] = list = found.ToArray();
			}
			foreach (FieldInfo f in list) {
				Object value = f.GetValue(c) as Object;
				if (!ReferenceEquals(value, null) && map.ContainsKey(value))
					f.SetValue(c, map[value]);
			}
		}

		internal static void Destroy(Object obj, float t) {
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		// OnDestroy is sent, children go with their parent, a component leaves its GameObject
		private static void DestroyNow(Object obj) {
			if (!obj)
				return;
			if (obj is GameObject go) {
				if (go.transform.parent)
					go.transform.parent.children.Remove(go.transform);
				foreach (GameObject g in Tree(go)) {
					foreach (Component c in g.components.ToArray())
						Remove(c);
					g.destroyed = true;
					objects.Remove(g);
				}
			} else if (obj is Component c) {
				Remove(c);
				c.gameObject.components.Remove(c);
			} else
				obj.destroyed = true;
		}

		private static void Remove(Component c) {
			if (c is MonoBehaviour b) {
				b.Call("OnDestroy");
				invokes.RemoveAll(i => ReferenceEquals(i.Behaviour, b));
			}
			c.destroyed = true;
			components.Remove(c);
		}

		internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate) {
			invokes.Add(new Invocation { Behaviour = b, Method = method, Time = Time.time + time, Rate = rate });
		}

		internal static void CancelInvokes(MonoBehaviour b, string method) {
			invokes.RemoveAll(i => ReferenceEquals(i.Behaviour, b) && (method == null || i.Method == method));
		}

		internal static GameObject[] FindObjects(Func<GameObject, bool> match) {
			return objects.Where(go => !go.destroyed && match(go)).ToArray();
		}

		internal static Collider[] Colliders() {
			return components.OfType<Collider>().Where(c => c && c.enabled).ToArray();
		}

		internal static Camera MainCamera() {
			foreach (Component c in components)
				if (c is Camera camera && camera.enabled && camera.tag == "MainCamera" && !camera.destroyed)
					return camera;
			return null;
		}

		// two colliders that begin to overlap send OnCollisionEnter to both objects
		private static void Collisions() {
			Collider[] list = Colliders();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < list.Length; i++)
				for (int j = i + 1; j < list.Length; j++)
					if (Vector3.Distance(list[i].transform.position, list[j].transform.position) < list[i].radius + list[j].radius) {
						now.Add((list[i], list[j]));
						if (!touching.Contains((list[i], list[j]))) {
							list[i].SendMessage("OnCollisionEnter", new Collision { collider = list[j] });
							list[j].SendMessage("OnCollisionEnter", new Collision { collider = list[i] });
						}
					}
			touching = now;
		}

		internal static void Quit() {
			Print("quit");
			Quitted = true;
		}

		internal static void Print(string line) { Out.WriteLine(line); }

		// what the screen shows: texts, textures, objects in Camera.main's view and lines
		private static void PrintScreen() {
			Print("screen level " + Level + " time " + (frame * Time.deltaTime).ToString("0.00"));
			Camera main = Camera.main;
			foreach (Component c in components.ToArray()) {
				GUIElement e = c as GUIElement;
				LineRenderer line = c as LineRenderer;
				Renderer r = c as Renderer;
				if (e && e.enabled && (c is GUITexture || !string.IsNullOrEmpty(((GUIText)e).text))) {
					Rect box = e.ScreenRect;
					string what = c is GUIText ? "text \"" + ((GUIText)e).text.Replace("\n", "\\n") + "\"" : "texture " + c.name;
					Print(what + " at " + Round(box.x) + "," + Round(box.y) + " size " + Round(box.width) + "x" + Round(box.height));
				} else if (line && line.enabled && main)
					Print("line " + c.name + " at " + Pixel(main, line.positions[0]) + " to " + Pixel(main, line.positions[1]));
				else if (r && !line && r.isVisible)
					Print("object " + c.name + " at " + Pixel(main, c.transform.position));
			}
			Print("end");
		}

		private static string Pixel(Camera camera, Vector3 position) {
			Vector3 p = camera.WorldToScreenPoint(position);
			return Round(p.x) + "," + Round(p.y);
		}

		private static int Round(float f) { return (int)Math.Round(f); }
	}
}
