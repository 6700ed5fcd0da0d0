/*
 * Builds the record of a successful session from either a string map or a JSON string. It copies
 * the adid, message and timestamp, and it converts the embedded response into a dictionary through
 * AdjustUtils. Unlike the event record, it carries no event token. Null or unparseable input
 * leaves all properties null, and the dictionary can later be replaced and serialized back to
 * compact JSON.
 */
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public class AdjustSessionSuccess
    {
        public AdjustSessionSuccess() { }

        public AdjustSessionSuccess(Dictionary<string, string> sessionSuccessDataMap)
        {
            if (null == sessionSuccessDataMap) {
                return;
            }

            this.Adid = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyAdid);
            this.Message = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyMessage);
            this.Timestamp = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyTimestamp);
            // The map holds the response as a JSON string. It becomes a dictionary only when it
            // parses to an object, and otherwise JsonResponse stays null.
            string jsonResponse = AdjustUtils.TryGetValue(sessionSuccessDataMap, AdjustUtils.KeyJsonResponse);
            JSONNode jsonNodeResponse = JSON.Parse(jsonResponse);
            if (null != jsonNodeResponse && null != jsonNodeResponse.AsObject) {
                this.JsonResponse = new Dictionary<string, object>();
                AdjustUtils.WriteJsonResponseDictionary(jsonNodeResponse.AsObject, this.JsonResponse);
            }

        }

        public AdjustSessionSuccess(string jsonString)
        {
            JSONNode jsonNode = JSON.Parse(jsonString);
            if (null == jsonNode) {
                return;
            }
            
            this.Adid = AdjustUtils.GetJsonString(jsonNode, AdjustUtils.KeyAdid);
            this.Message = AdjustUtils.GetJsonString(jsonNode, AdjustUtils.KeyMessage);
            this.Timestamp = AdjustUtils.GetJsonString(jsonNode, AdjustUtils.KeyTimestamp);

            // A missing or non-object response node ends construction early. Adid, message and
            // timestamp keep the values already read.
            JSONNode jsonNodeResponse = jsonNode[AdjustUtils.KeyJsonResponse];
            if (null == jsonNodeResponse) {
                return;
            }

            if (null == jsonNodeResponse.AsObject) {
                return;
            }

            JsonResponse = new Dictionary<string, object>();
            AdjustUtils.WriteJsonResponseDictionary(jsonNodeResponse.AsObject, JsonResponse);
        }

        public string Adid { get; set; }

        public string Message { get; set; }

        public string Timestamp { get; set; }

        public Dictionary<string, object> JsonResponse { get; set; }

        /// <summary>
        /// Swaps in a dictionary parsed from raw text. Unparseable text keeps the current
        /// JsonResponse.
        /// </summary>
        public void BuildJsonResponseFromString(string jsonResponseString)
        {
            JSONNode jsonNode = JSON.Parse(jsonResponseString);
            if (null == jsonNode) {
                return;
            }
            this.JsonResponse = new Dictionary<string, object>();
            AdjustUtils.WriteJsonResponseDictionary(jsonNode.AsObject, this.JsonResponse);
        }

        public string GetJsonResponse()
        {
            return AdjustUtils.GetJsonResponseCompact(JsonResponse);
        }
    }
}
