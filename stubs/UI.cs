// Stand-in for Unity's UI: what shows is kept in fields for the start's "show" to read.
namespace UnityEngine.UI
{
	public class CanvasRenderer : Component
	{
	}

	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}
}
