// Replacement for JSONObject, a JSON class of the Unity asset store, on the framework's System.Text.Json:
// only the members that the game calls. str holds a string value, list an array's items.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

public class JSONObject
{
	public List<JSONObject> list;
	public string str;
	private Dictionary<string, JSONObject> fields;

	public JSONObject (string json, int maxDepth, bool storeExcessLevels, bool strict) : this (JsonDocument.Parse (json).RootElement)
	{
	}

	private JSONObject (JsonElement element)
	{
		if (element.ValueKind == JsonValueKind.Object)
			fields = element.EnumerateObject ().ToDictionary (field => field.Name, field => new JSONObject (field.Value));
		else if (element.ValueKind == JsonValueKind.Array)
			list = element.EnumerateArray ().Select (item => new JSONObject (item)).ToList ();
		else if (element.ValueKind == JsonValueKind.String)
			str = element.GetString ();
	}

	// The field of that name, or null.
	public JSONObject this [string key] {
		get {
			JSONObject value = null;
			if (fields != null)
				fields.TryGetValue (key, out value);
			return value;
		}
	}
}
