/* Stand-in for the engine's UI text input: the text typed and whether it may change. */
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        private string _text = string.Empty;

        public string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        public bool readOnly { get; set; }
    }
}
