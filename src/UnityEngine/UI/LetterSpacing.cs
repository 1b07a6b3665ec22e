/*
 * Adds letter spacing to a UI Text by shifting each character's vertices to the right as the mesh
 * is built. ModifyMesh pulls the vertex stream out, and ModifyVertices moves each character by its
 * index times a spacing offset. Each line is also pulled left by a share of its added width, set
 * by the text alignment. The stream is then written back as triangles.
 */
using UnityEngine.Scripting;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/Letter Spacing", 14)]
	public class LetterSpacing : BaseMeshEffect
	{
		[SerializeField] private float m_spacing = 0f;

		protected LetterSpacing()
		{
		}

		public float spacing
		{
			get { return m_spacing; }
			set
			{
				// Skips redundant sets. A real change marks the graphic's vertices dirty so the
				// mesh is rebuilt with the new spacing.
				if (m_spacing == value) return;
				m_spacing = value;
				if (graphic != null)
					graphic.SetVerticesDirty();
			}
		}

		public void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive()) {
				return;
			}

			var text = GetComponent<Text> ();

			if (text == null) {
				Debug.LogWarning ("LetterSpacing: Missing Text component");
				return;
			}

			string[] lines = text.text.Split ('\n');

			Vector3 pos;
			// Spacing is measured in hundredths of the font size: a spacing of 10 at font size 40
			// gives 4 units per character.
			float letterOffset = (spacing * (float)text.fontSize) / 100f;
			float alignmentFactor = 0;
			int glyphIdx = 0;

			switch (text.alignment) {
			case TextAnchor.LowerLeft:
			case TextAnchor.MiddleLeft:
			case TextAnchor.UpperLeft:
				alignmentFactor = 0f; /*left aligned*/
				break;
			case TextAnchor.LowerCenter:
			case TextAnchor.MiddleCenter:
			case TextAnchor.UpperCenter:
				alignmentFactor = 0.5f; /*center aligned*/
				break;
			case TextAnchor.LowerRight:
			case TextAnchor.MiddleRight:
			case TextAnchor.UpperRight:
				alignmentFactor = 1f; /*right aligned*/
				break;
			}

			for (int lineIdx = 0; lineIdx < lines.Length; lineIdx++) {
				string line = lines [lineIdx];
				// Shifts the line back by alignmentFactor of its added width, so centred and
				// right-aligned text stay anchored. Example: a 5-character line with an offset of
				// 4, centred, gives (4*4)*0.5 = 8.
				float lineOffset = ((line.Length - 1) * letterOffset) * alignmentFactor;

				for (int charIdx = 0; charIdx < line.Length; charIdx++) {
					// Six vertices per glyph, because the stream holds each character's quad as
					// two triangles.
					int idx1 = ((glyphIdx * 6) + 0);
					int idx2 = ((glyphIdx * 6) + 1);
					int idx3 = ((glyphIdx * 6) + 2);
					int idx4 = ((glyphIdx * 6) + 3);
					int idx5 = ((glyphIdx * 6) + 4);
					int idx6 = ((glyphIdx * 6) + 5);

					// Stops when the stream ends before this glyph's fourth vertex.
					if (idx4 > verts.Count - 1) {
						return;
					}

					UIVertex vert1 = verts [idx1];
					UIVertex vert2 = verts [idx2];
					UIVertex vert3 = verts [idx3];
					UIVertex vert4 = verts [idx4];
					UIVertex vert5 = verts [idx5];
					UIVertex vert6 = verts [idx6];

					// In the centred example above, character 0 moves by -8, character 2 by 0 and
					// character 4 by +8.
					pos = Vector3.right * ((letterOffset * charIdx) - lineOffset);
					vert1.position += pos;
					vert2.position += pos;
					vert3.position += pos;
					vert4.position += pos;
					vert5.position += pos;
					vert6.position += pos;

					verts [idx1] = vert1;
					verts [idx2] = vert2;
					verts [idx3] = vert3;
					verts [idx4] = vert4;
					verts [idx5] = vert5;
					verts [idx6] = vert6;

					glyphIdx++;
				}

				// Skips one glyph slot for the newline character that Split removed.
				glyphIdx++;
			}
		}

		public override void ModifyMesh(VertexHelper vh)
		{
			if (!IsActive())
				return;
			var vertexList = new List<UIVertex>();
			vh.GetUIVertexStream(vertexList);

			ModifyVertices(vertexList);

			// The old mesh is cleared before the modified triangle stream is added back.
			vh.Clear();
			vh.AddUIVertexTriangleStream(vertexList);
		}
	}
}
