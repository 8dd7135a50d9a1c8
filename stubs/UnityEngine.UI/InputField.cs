// Stand-in for Unity's UnityEngine.UI.InputField (the typed text as plain state; a change of text fires onValueChanged).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        public OnChangeEvent onValueChanged = new OnChangeEvent();

        private string value = "";

        public string text
        {
            get { return value; }
            set
            {
                string typed = value ?? "";
                if (typed == this.value) return;
                this.value = typed;
                onValueChanged.Invoke(typed);
            }
        }
    }
}
