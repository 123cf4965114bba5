// Stand-in for TextMesh Pro's 3D text (TMPro.TextMeshPro, TMP_FontAsset): a component that keeps its
// text, colour, font and font size; nothing is drawn.
using UnityEngine;

namespace TMPro
{
	public class TMP_FontAsset
	{
	}

	public class TextMeshPro : MonoBehaviour
	{
		public string text = "";
		public Color color = Color.white;
		public TMP_FontAsset font;
		public float fontSize = 36f;
	}
}
