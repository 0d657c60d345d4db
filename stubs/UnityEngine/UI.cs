// Stand-in for Unity's uGUI (UnityEngine.UI): Image and ScrollRect.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class ScrollRect : MonoBehaviour
    {
        /// <summary>0 is the bottom of the content, 1 its top.</summary>
        public float verticalNormalizedPosition { get; set; }
    }
}
