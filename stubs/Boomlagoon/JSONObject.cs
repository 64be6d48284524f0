// Plain stand-in for the Boomlagoon JSON plug-in: it hands on to System.Text.Json's JsonObject.
using System.Text.Json.Nodes;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        private readonly JsonObject json = new JsonObject();

        public void Add(string key, bool value)
        {
            json.Add(key, value);
        }

        public override string ToString()
        {
            return json.ToJsonString();
        }
    }
}
