/* Stand-in for UnityEngine.WWWForm: the fields of a web form (the game builds forms it does not send). */
using System.Collections.Generic;

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<(string, object)> fields = new List<(string, object)>();

        public void AddField(string fieldName, string value)
        {
            fields.Add((fieldName, value));
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            fields.Add((fieldName, contents));
        }
    }
}
