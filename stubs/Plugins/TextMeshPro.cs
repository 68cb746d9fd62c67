// Stand-in for TextMesh Pro's UI text component.
using UnityEngine;

namespace TMPro
{
	public class TextMeshProUGUI : Component
	{
		public string text = "";
	}
}
