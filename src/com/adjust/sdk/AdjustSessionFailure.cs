/*
 * Builds the record of a failed session from either a string map or a JSON string. It copies the
 * adid, message and timestamp, reads whether another attempt will be made, and converts the
 * embedded response into a dictionary through AdjustUtils. Null or unparseable input leaves the
 * strings null and WillRetry false. The two constructors read WillRetry differently: the map form
 * tolerates bad text, while the JSON form converts it directly.
 */
using System;
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public class AdjustSessionFailure
    {
        public AdjustSessionFailure() { }

        public AdjustSessionFailure(Dictionary<string, string> sessionFailureDataMap)
        {
            if (null == sessionFailureDataMap) {
                return;
            }

            this.Adid = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyAdid);
            this.Message = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyMessage);
            this.Timestamp = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyTimestamp);

            // TryParse keeps WillRetry at false when the value is missing or is not a boolean
            // word. For example, "True" gives true, while "yes" fails the parse and leaves false.
            bool willRetry;
            if (Boolean.TryParse(AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyWillRetry)
                               , out willRetry))
            {
                WillRetry = willRetry;
            }

            string jsonResponse = AdjustUtils.TryGetValue(sessionFailureDataMap, AdjustUtils.KeyJsonResponse);
            JSONNode jsonNodeResponse = JSON.Parse(jsonResponse);
            if (null != jsonNodeResponse && null != jsonNodeResponse.AsObject) {
                this.JsonResponse = new Dictionary<string, object>();
                AdjustUtils.WriteJsonResponseDictionary(jsonNodeResponse.AsObject, this.JsonResponse);
            }
        }

        public AdjustSessionFailure(string jsonString)
        {
            JSONNode jsonNode = JSON.Parse(jsonString);
            if (null == jsonNode) {
                return;
            }
            
            this.Adid = AdjustUtils.GetJsonString(jsonNode, AdjustUtils.KeyAdid);
            this.Message = AdjustUtils.GetJsonString(jsonNode, AdjustUtils.KeyMessage);
            this.Timestamp = AdjustUtils.GetJsonString(jsonNode, AdjustUtils.KeyTimestamp);
            // This conversion has no fallback. A null value yields false, and text other than true
            // or false in any letter case makes Convert.ToBoolean throw a FormatException.
            this.WillRetry = Convert.ToBoolean(AdjustUtils.GetJsonString(jsonNode, AdjustUtils.KeyWillRetry));

            // A missing or non-object response node stops here, leaving JsonResponse null.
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

        public bool WillRetry { get; set; }

        public Dictionary<string, object> JsonResponse { get; set; }

        /// <summary>
        /// Replaces JsonResponse from raw response text. If the text does not parse, the old
        /// dictionary is kept.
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
