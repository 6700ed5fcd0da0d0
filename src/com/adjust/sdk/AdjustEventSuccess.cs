/*
 * Builds the record of a successfully tracked event from either a string map or a JSON string. It
 * copies the adid, message, timestamp and event token, and it turns the nested JSON response into
 * a dictionary through AdjustUtils. A null map or an unparseable string leaves every property
 * null, just as the parameterless constructor does. The response dictionary can later be replaced
 * from raw text and read back as compact JSON.
 */
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public class AdjustEventSuccess
    {
        public AdjustEventSuccess() { }

        public AdjustEventSuccess(Dictionary<string, string> eventSuccessDataMap)
        {
            if (null == eventSuccessDataMap) {
                return;
            }

            this.Adid = AdjustUtils.TryGetValue(eventSuccessDataMap, AdjustUtils.KeyAdid);
            this.Message = AdjustUtils.TryGetValue(eventSuccessDataMap, AdjustUtils.KeyMessage);
            this.Timestamp = AdjustUtils.TryGetValue(eventSuccessDataMap, AdjustUtils.KeyTimestamp);
            this.EventToken = AdjustUtils.TryGetValue(eventSuccessDataMap, AdjustUtils.KeyEventToken);
            // In the map form the response arrives as JSON text, so it is parsed separately.
            // JsonResponse stays null unless that text parses to an object.
            string jsonResponse = AdjustUtils.TryGetValue(eventSuccessDataMap, AdjustUtils.KeyJsonResponse);
            JSONNode jsonNodeResponse =  JSON.Parse(jsonResponse);
            if (null != jsonNodeResponse && null != jsonNodeResponse.AsObject) {
                this.JsonResponse = new Dictionary<string, object>();
                AdjustUtils.WriteJsonResponseDictionary(jsonNodeResponse.AsObject, this.JsonResponse);
            }
        }

        public AdjustEventSuccess(string jsonString)
        {
            JSONNode jsonNode = JSON.Parse(jsonString);
            if (null == jsonNode) {
                return;
            }
            
            this.Adid = AdjustUtils.GetJsonString(jsonNode, AdjustUtils.KeyAdid);
            this.Message = AdjustUtils.GetJsonString(jsonNode, AdjustUtils.KeyMessage);
            this.Timestamp = AdjustUtils.GetJsonString(jsonNode, AdjustUtils.KeyTimestamp);
            this.EventToken = AdjustUtils.GetJsonString(jsonNode, AdjustUtils.KeyEventToken);

            // In the JSON form the response is a nested node. If it is absent or is not an object,
            // the fields above stay set and JsonResponse stays null.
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

        public string EventToken { get; set; }

        public Dictionary<string, object> JsonResponse { get; set; }

        /// <summary>
        /// Replaces JsonResponse with a new dictionary built from raw response text. Text that does
        /// not parse leaves the previous dictionary in place.
        /// </summary>
        public void BuildJsonResponseFromString(string jsonResponseString)
        {
            JSONNode jsonNode =  JSON.Parse(jsonResponseString);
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
