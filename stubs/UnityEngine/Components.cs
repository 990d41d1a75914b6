// Stand-in for the Unity engine: renderers, colliders, cameras, lights, audio, materials, fonts and GUI elements.
namespace UnityEngine {

	public class Renderer : Component {
		public bool enabled { get; set; } = true;
		public Material material { get; set; }

		// centre at the position, size = world scale
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		public bool isVisible {
			get {
				Camera main = Camera.main;
				return enabled && main && main.Sees(transform.position);
			}
		}
	}

	public class LineRenderer : Renderer {
		internal Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) { positions[index] = position; }

		internal override Component Clone() {
			LineRenderer copy = (LineRenderer)base.Clone();
			copy.positions = (Vector3[])positions.Clone();
			return copy;
		}
	}

	// every collider is a sphere of radius 0.5 x the largest world scale
	public class Collider : Component {
		public bool enabled { get; set; } = true;

		internal float radius {
			get {
				Vector3 s = transform.lossyScale;
				return 0.5f * Mathf.Max(s.x, Mathf.Max(s.y, s.z));
			}
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		private Rect? rect;

		public Rect pixelRect {
			get { return rect ?? new Rect(0, 0, Screen.width, Screen.height); }
			set { rect = value; }
		}

		// the enabled camera tagged MainCamera
		public static Camera main { get { return Player.MainCamera(); } }

		private float HalfHeight(float depth) {
			return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		private float Aspect { get { return pixelRect.width / pixelRect.height; } }

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(l.z);
			return new Vector3(0.5f + l.x / (h * Aspect) * 0.5f, 0.5f + l.y / h * 0.5f, l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			float h = HalfHeight(position.z);
			Vector3 l = new Vector3((position.x - 0.5f) * 2f * h * Aspect, (position.y - 0.5f) * 2f * h, position.z);
			return transform.position + transform.rotation * l;
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 v = WorldToViewportPoint(position);
			Rect r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Rect r = pixelRect;
			Vector3 v = new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, 1f);
			if (orthographic)
				return new Ray(ViewportToWorldPoint(new Vector3(v.x, v.y, 0f)), transform.forward);
			return new Ray(transform.position, ViewportToWorldPoint(v) - transform.position);
		}

		internal bool Sees(Vector3 position) {
			Vector3 v = WorldToViewportPoint(position);
			return v.z > 0f && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
		}
	}

	public class Light : Behaviour {
		public Color color = Color.white;
		public float range = 10f;
		public float intensity = 1f;
	}

	public class AudioClip : Object {
		public float length;
	}

	public class AudioSource : Behaviour {
		private float sourceVolume = 1f;
		public AudioClip clip;
		public bool playOnAwake;

		public float volume { get { return sourceVolume; } set { sourceVolume = Mathf.Clamp01(value); } }

		public void PlayOneShot(AudioClip oneShot) { Player.Print("sound " + oneShot.name); }
	}

	public static class AudioListener {
		public static bool pause;
	}

	public class Material : Object {
		public Color color = Color.white;
	}

	public class Font : Object {
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum TextAlignment { Left, Center, Right }

	public class GUIElement : Behaviour {
		// the element's box in screen pixels
		internal virtual Rect ScreenRect { get { return new Rect(); } }

		public bool HitTest(Vector3 screenPosition) { return ScreenRect.Contains(screenPosition); }

		internal Vector3 Anchor { get { return new Vector3(transform.position.x * Screen.width, transform.position.y * Screen.height, 0f); } }
	}

	public class GUIText : GUIElement {
		private Material textMaterial;
		public string text = string.Empty;
		public Font font;
		public Vector2 pixelOffset;
		public TextAnchor anchor;
		public TextAlignment alignment;

		public Material material {
			get { return textMaterial ?? (textMaterial = new Material { name = name }); }
			set { textMaterial = value; }
		}

		// 10 px per character of the longest line by 20 px per line, placed around the anchor
		internal override Rect ScreenRect {
			get {
				string[] lines = (text ?? string.Empty).Split('\n');
				float w = 0f;
				foreach (string line in lines)
					w = Mathf.Max(w, 10f * line.Length);
				float h = string.IsNullOrEmpty(text) ? 0f : 20f * lines.Length;
				Vector3 p = Anchor + (Vector3)pixelOffset;
				int row = (int)anchor / 3, column = (int)anchor % 3;
				return new Rect(p.x - w * column / 2f, p.y - h * (2 - row) / 2f, w, h);
			}
		}
	}

	public class GUITexture : GUIElement {
		public Rect pixelInset;

		internal override Rect ScreenRect {
			get { return new Rect(Anchor.x + pixelInset.x, Anchor.y + pixelInset.y, pixelInset.width, pixelInset.height); }
		}
	}
}
