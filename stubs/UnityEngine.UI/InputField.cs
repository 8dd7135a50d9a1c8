// Stand-in for Unity's UnityEngine.UI.InputField (the typed text as plain state).
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        private string value = "";

        public string text
        {
            get { return value; }
            set { this.value = value ?? ""; }
        }
    }
}
