/*
 * Stands in for the SimpleJSON library's JSONNode (used by Server_Miririo): a parsed JSON value read
 * by key, backed by Newtonsoft's JToken. A missing key gives an empty node (Count 0, Value "").
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JToken token;

        private JSONNode(JToken token)
        {
            this.token = token;
        }

        public static JSONNode Parse(string json)
        {
            return new JSONNode(JToken.Parse(json));
        }

        public JSONNode this[string key]
        {
            get
            {
                JObject obj = token as JObject;
                return new JSONNode(obj != null ? obj[key] : null);
            }
        }

        /// <summary>The number of children of an object or array; 0 for anything else.</summary>
        public int Count
        {
            get { return token is JContainer ? ((JContainer)token).Count : 0; }
        }

        /// <summary>A plain value as text; unquoted for a string, "" for a missing or null value, else its JSON text.</summary>
        public string Value
        {
            get
            {
                if (token == null || token.Type == JTokenType.Null)
                {
                    return string.Empty;
                }
                return token.Type == JTokenType.String ? (string)token : ToString();
            }
        }

        public override string ToString()
        {
            return token == null ? string.Empty : token.ToString(Formatting.None);
        }

        public static implicit operator string(JSONNode node)
        {
            return node == null ? null : node.Value;
        }
    }
}
