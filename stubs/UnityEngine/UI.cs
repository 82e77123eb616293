// Stand-in for the Unity engine (see Object.cs): the UI and its events. A graphic builds its mesh through
// OnPopulateMesh when asked to Rebuild; nothing is drawn.
using UnityEngine.UI;

namespace UnityEngine.UI
{
	public class VertexHelper
	{
		public int currentVertCount { get; private set; }

		public void AddVert (Vector3 position)
		{
			currentVertCount++;
		}

		public void Clear ()
		{
			currentVertCount = 0;
		}
	}

	public class Graphic : MonoBehaviour
	{
		public Color color = new Color (1f, 1f, 1f, 1f);
		public Material material;
		public bool raycastTarget = true;
		protected bool useLegacyMeshGeneration = true;

		public VertexHelper Rebuild ()
		{
			VertexHelper mesh = new VertexHelper ();
			OnPopulateMesh (mesh);
			return mesh;
		}

		// A quad over the graphic's rectangle.
		protected virtual void OnPopulateMesh (VertexHelper toFill)
		{
			toFill.Clear ();
			for (int i = 0; i < 4; i++)
				toFill.AddVert (new Vector3 (i % 2, i / 2, 0f));
		}
	}

	public class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public float fillAmount = 1f;
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}

	public class Text : MaskableGraphic
	{
		public string text;
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 delta;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction ();
}
