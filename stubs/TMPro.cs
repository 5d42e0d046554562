// Stand-in for TextMeshPro (TMPro): not that package. A text that the start program prints.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : Component
	{
		public string text;
	}
}
