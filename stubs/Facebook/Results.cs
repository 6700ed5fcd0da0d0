/*
 * Stand-in for the Facebook SDK's result objects: a ResultContainer holds the answer as a
 * dictionary (an "error" entry is the error text, "cancelled" true marks a cancelled dialog) and its
 * JSON text; each result class reads it through the result interfaces in src.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public class ResultContainer
    {
        public ResultContainer(IDictionary<string, object> dictionary)
        {
            ResultDictionary = dictionary;
            // RawResult is made here by serialising the dictionary; the SDK's results carry the
            // text that the service answered.
            RawResult = JsonConvert.SerializeObject(dictionary);
        }

        public IDictionary<string, object> ResultDictionary { get; private set; }

        public string RawResult { get; private set; }
    }

    public abstract class ResultBase : IResult
    {
        protected ResultBase(ResultContainer result)
        {
            object value;
            IDictionary<string, object> dictionary = result.ResultDictionary;
            Error = dictionary != null && dictionary.TryGetValue("error", out value) ? value as string : null;
            Cancelled = dictionary != null && dictionary.TryGetValue("cancelled", out value) && value is bool && (bool)value;
            ResultDictionary = dictionary;
            RawResult = result.RawResult;
        }

        public string Error { get; private set; }

        public IDictionary<string, object> ResultDictionary { get; private set; }

        public string RawResult { get; private set; }

        public bool Cancelled { get; private set; }
    }

    public class LoginResult : ResultBase, ILoginResult
    {
        public LoginResult(ResultContainer result) : base(result)
        {
        }

        internal LoginResult(ResultContainer result, AccessToken token) : base(result)
        {
            AccessToken = token;
        }

        public AccessToken AccessToken { get; private set; }
    }

    internal sealed class GraphResult : ResultBase, IGraphResult
    {
        public GraphResult(ResultContainer result, Texture2D texture = null) : base(result)
        {
            object data;
            if (ResultDictionary != null && ResultDictionary.TryGetValue("data", out data))
            {
                ResultList = data as IList<object>;
            }
            Texture = texture;
        }

        public IList<object> ResultList { get; private set; }

        public Texture2D Texture { get; private set; }
    }

    internal sealed class AppRequestResult : ResultBase, IAppRequestResult
    {
        public AppRequestResult(ResultContainer result, string requestId, IEnumerable<string> to) : base(result)
        {
            RequestID = requestId;
            To = to;
        }

        public string RequestID { get; private set; }

        public IEnumerable<string> To { get; private set; }
    }

    internal sealed class ShareResult : ResultBase, IShareResult
    {
        public ShareResult(ResultContainer result, string postId) : base(result)
        {
            PostId = postId;
        }

        public string PostId { get; private set; }
    }
}
