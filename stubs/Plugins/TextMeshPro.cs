// Stand-in for TextMeshPro: the uGUI text component TextMeshProUGUI.
namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.MonoBehaviour
	{
		public string text;
	}
}
