// Stand-in for the Unity engine: UI Text/Image, legacy GUIText/GUITexture, TextMesh, kept as plain data (nothing is drawn).
namespace UnityEngine
{
	public sealed class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
	}

	public class GUIElement : Behaviour { }

	public sealed class GUIText : GUIElement
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
		public Vector2 pixelOffset { get; set; }
	}

	public sealed class GUITexture : GUIElement
	{
		public Color color { get; set; } = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset { get; set; }
		public Texture texture { get; set; }
	}

	public sealed class GUILayer : Behaviour { }

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.UI
{
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		RectTransform rect;
		public Color color { get; set; } = Color.white;

		// The core gives every object a plain Transform, so a UI object's rect data lives beside it.
		public RectTransform rectTransform
		{
			get
			{
				if (transform is RectTransform r) return r;
				if (rect == null || rect.gameObject != gameObject) rect = new RectTransform { gameObject = gameObject };
				return rect;
			}
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}
}
