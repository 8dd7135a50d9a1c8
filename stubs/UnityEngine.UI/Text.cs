// Stand-in for Unity's UnityEngine.UI.Text (plain state, no drawing).
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string value = "";

        public string text
        {
            get { return value; }
            set { this.value = value ?? ""; }
        }
    }
}
