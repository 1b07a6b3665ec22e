// Stand-in for the Unity engine's UI (UnityEngine.UI, UnityEngine.Events): graphics build a vertex stream that the
// mesh effects on their object modify; a Text makes six vertices a character. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		public List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToArray()) call();
		}
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
	}
}

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		internal List<UIVertex> stream = new List<UIVertex>();

		public void Clear() { stream.Clear(); }

		public void GetUIVertexStream(List<UIVertex> output)
		{
			output.Clear();
			output.AddRange(stream);
		}

		public void AddUIVertexTriangleStream(List<UIVertex> verts) { stream.AddRange(verts); }

		/// <summary>Two triangles for the quad from min to max.</summary>
		internal void AddQuad(Vector3 min, Vector3 max)
		{
			Vector3 a = min, b = new Vector3(min.x, max.y), c = max, d = new Vector3(max.x, min.y);
			foreach (Vector3 p in new[] { a, b, c, c, d, a })
				stream.Add(new UIVertex { position = p, color = new Color32(255, 255, 255, 255) });
		}
	}

	public abstract class Graphic : Behaviour
	{
		[SerializeField] Color m_Color = Color.white;
		[NonSerialized] List<UIVertex> mesh;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }

		public void SetVerticesDirty() { mesh = null; }

		/// <summary>The vertices after OnPopulateMesh and every enabled mesh effect on the object.</summary>
		public List<UIVertex> Mesh
		{
			get {
				if (mesh == null) {
					VertexHelper vh = new VertexHelper();
					OnPopulateMesh(vh);
					foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>())
						if (effect.enabled) effect.ModifyMesh(vh);
					mesh = new List<UIVertex>(vh.stream);
				}
				return mesh;
			}
		}

		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			RectTransform rect = transform as RectTransform;
			// The quad spans sizeDelta, or 100 by 100 without a RectTransform, whereas Unity uses
			// the RectTransform's rect, so stretched anchors give other sizes here.
			Vector2 size = rect == null ? new Vector2(100, 100) : rect.sizeDelta;
			vh.AddQuad(new Vector3(-size.x / 2, -size.y / 2), new Vector3(size.x / 2, size.y / 2));
		}
	}

	public class Text : Graphic
	{
		[SerializeField] string m_Text = "";
		[SerializeField] int m_FontSize = 14;
		public TextAnchor alignment = TextAnchor.UpperLeft;

		public string text { get { return m_Text; } set { if (m_Text != value) { m_Text = value ?? ""; SetVerticesDirty(); } } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; SetVerticesDirty(); } }

		/// <summary>One quad (six vertices) a character, line breaks included, each line placed by the alignment.</summary>
		protected override void OnPopulateMesh(VertexHelper vh)
		{
			vh.Clear();
			// Every glyph advances a fixed 0.6 of the font size, whereas Unity lays text out from
			// the font's glyph metrics.
			float advance = fontSize * 0.6f;
			string[] lines = m_Text.Split('\n');
			for (int l = 0; l < lines.Length; l++) {
				int glyphs = lines[l].Length + (l < lines.Length - 1 ? 1 : 0);
				float width = lines[l].Length * advance;
				int column = (int)alignment % 3;
				float start = column == 0 ? 0 : (column == 1 ? -width / 2 : -width);
				for (int i = 0; i < glyphs; i++) {
					float x = start + i * advance, y = -l * fontSize;
					vh.AddQuad(new Vector3(x, y - fontSize), new Vector3(x + advance, y));
				}
			}
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic { }

	public class Button : Behaviour
	{
		[Serializable]
		public class ButtonClickedEvent : Events.UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public bool interactable = true;
	}

	/// <summary>
	/// Unlike Unity's, enabling or disabling this effect leaves its graphic's cached Mesh as it
	/// was.
	/// </summary>
	public abstract class BaseMeshEffect : Behaviour
	{
		protected BaseMeshEffect() { }

		protected Graphic graphic { get { return GetComponent<Graphic>(); } }

		public bool IsActive() { return isActiveAndEnabled; }

		public abstract void ModifyMesh(VertexHelper vh);
	}
}
