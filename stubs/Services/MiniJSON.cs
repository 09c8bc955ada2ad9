// Stands in for MiniJSON, the small outside JSON reader the scripts decode native answers with
// (XcodeBridge.Droid_XcodeBridge_MessageResult). It hands the parsing on to System.Text.Json and
// gives back what the classic MiniJSON did for the answers read (no array is in them): a Hashtable
// for an object, double for every number, string, bool, or null; null as well when the text is not
// JSON.
using System.Collections;
using System.Text.Json;

public class MiniJSON
{
	public static object JsonDecode(string json)
	{
		if(json == null)
			return null;
		
		try {
			using(JsonDocument doc = JsonDocument.Parse(json)) {
				return toValue(doc.RootElement);
			}
		}
		catch(JsonException) {
			return null;
		}
	}
	
	static object toValue(JsonElement e)
	{
		switch(e.ValueKind)
		{
			case JsonValueKind.Object:
				Hashtable h = new Hashtable();
				foreach(JsonProperty p in e.EnumerateObject())
					h[p.Name] = toValue(p.Value);
				return h;
			case JsonValueKind.Number:
				return e.GetDouble();
			case JsonValueKind.String:
				return e.GetString();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
