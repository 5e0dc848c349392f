// Stand-in for the game engine's UI (UnityEngine.UI, UnityEngine.EventSystems): texts, images and buttons as data, and the mesh-effect base; nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public struct UIVertex
	{
		public Vector3 position;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		/// <summary>
		/// Empty in this stub, so nothing is rebuilt; in Unity this marks the mesh for
		/// regeneration, which runs mesh effects' ModifyMesh again.
		/// </summary>
		public virtual void SetVerticesDirty() { }
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
		public TextAnchor alignment;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;

		/// <summary>
		/// Does nothing here; Unity resizes the RectTransform to the sprite's pixel size.
		/// </summary>
		public void SetNativeSize() { }
	}

	public struct SpriteState
	{
		public Sprite highlightedSprite;
		public Sprite pressedSprite;
		public Sprite disabledSprite;
	}

	public class Button : EventSystems.UIBehaviour
	{
		public class ButtonClickedEvent
		{
			List<Action> listeners = new List<Action>();

			public void AddListener(Action call) { listeners.Add(call); }

			public void Invoke()
			{
				foreach (Action call in listeners.ToArray()) call();
			}
		}

		public bool interactable = true;
		public SpriteState spriteState;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class VertexHelper
	{
		List<UIVertex> stream = new List<UIVertex>();

		public void GetUIVertexStream(List<UIVertex> output)
		{
			output.Clear();
			output.AddRange(stream);
		}

		public void Clear() { stream.Clear(); }

		public void AddUIVertexTriangleStream(List<UIVertex> verts) { stream.AddRange(verts); }
	}

	public abstract class BaseMeshEffect : EventSystems.UIBehaviour
	{
		public Graphic graphic { get { return GetComponent<Graphic>(); } }

		public abstract void ModifyMesh(VertexHelper vh);
	}
}
