// Stand-in for the JSONObject library: a small replacement that parses with System.Text.Json and
// prints compact JSON. Text that does not parse gives a NULL object.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type = Type.NULL;
	public List<JSONObject> list = new List<JSONObject>();
	public List<string> keys = new List<string>();
	public string str;
	public float n;
	bool b;

	public JSONObject(Type t)
	{
		type = t;
	}

	public JSONObject(string str) : this(str, -2, false, false)
	{
	}

	/// <summary>
	/// The maxDepth, storeExcessLevels and strict arguments are ignored in this stub, so nesting is
	/// read to any depth, whereas the library stops parsing at maxDepth.
	/// </summary>
	public JSONObject(string str, int maxDepth, bool storeExcessLevels, bool strict)
	{
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(str))
				Read(doc.RootElement);
		}
		catch (JsonException)
		{
			type = Type.NULL;
		}
	}

	JSONObject(JsonElement e)
	{
		Read(e);
	}

	void Read(JsonElement e)
	{
		switch (e.ValueKind)
		{
			case JsonValueKind.Object:
				type = Type.OBJECT;
				foreach (JsonProperty p in e.EnumerateObject())
				{
					keys.Add(p.Name);
					list.Add(new JSONObject(p.Value));
				}
				break;
			case JsonValueKind.Array:
				type = Type.ARRAY;
				list.AddRange(e.EnumerateArray().Select(x => new JSONObject(x)));
				break;
			case JsonValueKind.String:
				type = Type.STRING;
				str = e.GetString();
				break;
			case JsonValueKind.Number:
				type = Type.NUMBER;
				n = (float)e.GetDouble();
				break;
			case JsonValueKind.True:
			case JsonValueKind.False:
				type = Type.BOOL;
				b = e.GetBoolean();
				break;
		}
	}

	public void AddField(string name, int value)
	{
		type = Type.OBJECT;
		keys.Add(name);
		list.Add(new JSONObject(Type.NUMBER) { n = value });
	}

	public void Add(JSONObject obj)
	{
		type = Type.ARRAY;
		list.Add(obj);
	}

	/// <summary>Compact JSON; pretty printing is not needed here.</summary>
	public string Print(bool pretty)
	{
		switch (type)
		{
			case Type.STRING: return JsonSerializer.Serialize(str);
			case Type.NUMBER: return n.ToString("R", CultureInfo.InvariantCulture);
			case Type.BOOL: return b ? "true" : "false";
			case Type.ARRAY: return "[" + string.Join(",", list.Select(x => x.Print(pretty))) + "]";
			case Type.OBJECT: return "{" + string.Join(",", keys.Select((k, i) => JsonSerializer.Serialize(k) + ":" + list[i].Print(pretty))) + "}";
			default: return "null";
		}
	}
}
