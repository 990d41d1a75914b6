// Stand-in for the Unity engine: time, input, screen, application, player prefs and sphere physics.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine {

	public static class Time {
		/// <summary>
		/// Fixed at 0.02 for every frame here, whereas Unity reports the real length of the last
		/// frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
	}

	public enum KeyCode { Escape, Menu, LeftControl, RightControl }

	public static class Input {
		internal static bool button;
		internal static Vector3 pointer;
		internal static Vector2 move;
		internal static float scroll;
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> released = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return pointer; } }

		public static bool GetMouseButton(int button) { return button == 0 && Input.button; }

		public static float GetAxis(string axisName) {
			switch (axisName) {
			case "Mouse X": return move.x * 0.1f;
			case "Mouse Y": return move.y * 0.1f;
			case "Mouse ScrollWheel": return scroll;
			default: return 0f;
			}
		}

		public static bool GetKey(KeyCode key) { return held.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
	}

	public static class Screen {
		/// <summary>
		/// The screen is fixed at 1024 by 768 pixels and 96 dpi here; Unity reports the actual
		/// display.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		public static float dpi { get { return 96f; } }
	}

	public enum SystemLanguage { English, German }

	public static class Application {
		/// <summary>
		/// Always English here, whereas Unity reports the language of the operating system.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

		// deferred to the end of the frame
		public static void LoadLevel(int index) { Player.pendingLevel = index; }

		public static void Quit() { Player.Quit(); }
	}

	// kept in a plain key=value file in the current folder
	public static class PlayerPrefs {
		private const string file = "PlayerPrefs.txt";
		private static Dictionary<string, string> prefs;

		internal static void Reset() { prefs = null; }

		private static Dictionary<string, string> Prefs {
			get {
				if (prefs == null) {
					prefs = new Dictionary<string, string>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
							if (line.Contains('='))
								prefs[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue) {
			return Prefs.ContainsKey(key) ? int.Parse(Prefs[key], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue) {
			return Prefs.ContainsKey(key) ? float.Parse(Prefs[key], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

		private static void Set(string key, string value) {
			Prefs[key] = value;
			// Every set rewrites the whole file at once here, whereas Unity keeps changes in
			// memory until PlayerPrefs.Save or quitting.
			File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	public struct RaycastHit {
		public Vector3 point;
		public Vector3 normal;
		public Collider collider;
		public Transform transform { get { return collider ? collider.transform : null; } }
	}

	public class Collision {
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics {
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			return Cast(ray.origin, 0f, ray.direction, out hitInfo, float.PositiveInfinity);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			return Cast(origin, 0f, direction, out hitInfo, float.PositiveInfinity);
		}

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo) {
			return Cast(ray.origin, radius, ray.direction, out hitInfo, float.PositiveInfinity);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) {
			return Cast(origin, radius, direction, out hitInfo, maxDistance);
		}

		// the nearest sphere hit; disabled colliders and those that already contain the start are skipped
		private static bool Cast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Player.Colliders()) {
				Vector3 center = c.transform.position;
				float r = c.radius + radius;
				Vector3 oc = origin - center;
				float b = Vector3.Dot(oc, dir);
				float disc = b * b - oc.sqrMagnitude + r * r;
				if (oc.sqrMagnitude < r * r || disc < 0f)
					continue;
				float t = -b - Mathf.Sqrt(disc);
				if (t < 0f || t > maxDistance)
					continue;
				maxDistance = t;
				hitInfo.normal = (origin + dir * t - center).normalized;
				hitInfo.point = center + hitInfo.normal * c.radius;
				hitInfo.collider = c;
			}
			return hitInfo.collider;
		}
	}
}
