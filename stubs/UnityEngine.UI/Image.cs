// Stand-in for Unity's UnityEngine.UI.Image (plain state, no drawing).
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        public Sprite sprite;

        private float fill = 1f;

        public float fillAmount
        {
            get { return fill; }
            set { fill = Mathf.Clamp01(value); }
        }

        // Sprites here carry no pixel size, so the rect keeps its size.
        public void SetNativeSize()
        {
        }
    }
}
