// Stand-in for Unity's UI package (UnityEngine.UI): only the state the scripts set and read. Nothing
// is drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class ScrollRect : Behaviour
    {
        /// <summary>
        /// 1 is the top, where a list starts, and 0 is the bottom.
        /// </summary>
        public float verticalNormalizedPosition = 1f;
    }
}
