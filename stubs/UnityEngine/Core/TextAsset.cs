/* Stand-in for UnityEngine.TextAsset: the contents of a .txt, .json or .bytes file under Resources. */
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private byte[] data = new byte[0];

        internal TextAsset(byte[] data)
        {
            this.data = data;
        }

        public TextAsset()
        {
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
        }

        public byte[] bytes
        {
            get { return data; }
        }
    }
}
