using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/Letter Spacing", 14)]
	public class LetterSpacing : BaseMeshEffect
	{
		[SerializeField] private float m_spacing = 0f;

		protected LetterSpacing() { }

		/// <summary>
		/// Letter spacing
		/// </summary>
		public float spacing { get { return m_spacing; } set { if (m_spacing == value) return; m_spacing = value; if (graphic != null) graphic.SetVerticesDirty(); } }

		/// <summary>
		/// Called to modify a mesh.
		/// Do not call this directly this is called as part of the Graphic rebuild loop.
		/// </summary>
		public override void ModifyMesh(VertexHelper vh)
		{
			// Collects the vertex stream, shifts glyph quads, then rebuilds the mesh from the
			// modified triangle stream.
			if (!IsActive())
				return;

			var verts = new List<UIVertex>();
			vh.GetUIVertexStream(verts);

			ModifyVertices(verts);

			vh.Clear();
			vh.AddUIVertexTriangleStream(verts);
		}

		public void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive())
				return;

			Text text = GetComponent<Text>();
			if (text == null)
			{
				Debug.LogWarning("LetterSpacing: Missing Text component");
				return;
			}
			// Lines are split only on '\n'; wrapped lines without a newline are spaced as one
			// line.
			string[] lines = text.text.Split('\n');

			Vector3 letterOffset;
			// Spacing is in hundredths of the font size: spacing 10 at size 40 adds 4 units
			// between letters.
			float letterSpacing = spacing * text.fontSize / 100f;
			float alignmentFactor = 0;
			int glyphIdx = 0;

			switch (text.alignment)
			{
			case TextAnchor.LowerLeft:
			case TextAnchor.MiddleLeft:
			case TextAnchor.UpperLeft:
				alignmentFactor = 0f;
				break;
			case TextAnchor.LowerCenter:
			case TextAnchor.MiddleCenter:
			case TextAnchor.UpperCenter:
				alignmentFactor = 0.5f;
				break;
			case TextAnchor.LowerRight:
			case TextAnchor.MiddleRight:
			case TextAnchor.UpperRight:
				alignmentFactor = 1f;
				break;
			}

			for (int lineIdx = 0; lineIdx < lines.Length; ++lineIdx)
			{
				string line = lines[lineIdx];

				// Shifts the line back so alignment holds: centred 5-letter line at 4 units gives
				// (5-1)*4*0.5 = 8 units left.
				float lineOffset = (line.Length - 1) * letterSpacing * alignmentFactor;

				// Assumes each character yields exactly 6 vertices in stream order; rich text tags
				// or missing glyphs would break the mapping.
				for (int charIdx = 0; charIdx < line.Length; ++charIdx)
				{

					// Get the indices of the 6 vertices connected to a character.
					var i0 = glyphIdx * 6;
					var i1 = glyphIdx * 6 + 1;
					var i2 = glyphIdx * 6 + 2;
					var i3 = glyphIdx * 6 + 3;
					var i4 = glyphIdx * 6 + 4;
					var i5 = glyphIdx * 6 + 5;

					// Stop when the character has no vertices left.
					if (i5 > verts.Count - 1)
						return;

					// Get the first triangle.
					var v0 = verts[i0];
					var v1 = verts[i1];
					var v2 = verts[i2];

					// Application of letter spacing modifier.
					letterOffset = Vector3.right * (letterSpacing * charIdx - lineOffset);

					v0.position += letterOffset;
					v1.position += letterOffset;
					v2.position += letterOffset;

					// Update the original triangle.
					verts[i0] = v0;
					verts[i1] = v1;
					verts[i2] = v2;

					// Second triangle
					var v3 = verts[i3];
					var v4 = verts[i4];
					var v5 = verts[i5];

					// Application of letter spacing modifier.

					v3.position += letterOffset;
					v4.position += letterOffset;
					v5.position += letterOffset;

					// Update the original triangle.
					verts[i3] = v3;
					verts[i4] = v4;
					verts[i5] = v5;

					glyphIdx++;

				} // /for char

				// The newline's own 6 vertices are skipped so the next line stays aligned with its
				// glyphs.
				glyphIdx += 1;
				// The '\n' isn't counted in the loop, so add up 1 glyph for each lines.
			}
		}

	}
}
