using System;
using System.Globalization;
using LitJson;

// Reader of a JSON object as the reply handlers use it: a missing key gives null (0 for the
// numbers), and text that is not a JSON object reads as an empty object.
public class JSONObject
{
	JsonData m_Data;

	public JSONObject(string json)
	{
		try
		{
			m_Data = JsonMapper.ToObject(json);
		}
		catch (Exception)
		{
			m_Data = null;
		}
		if (m_Data != null && !m_Data.IsObject)
			m_Data = null;
	}

	JSONObject(JsonData data)
	{
		if (data != null && data.IsObject)
			m_Data = data;
	}

	JsonData Get(string key)
	{
		if (m_Data == null || key == null || !m_Data.ContainsKey(key))
			return null;
		return m_Data[key];
	}

	// Strings come back unescaped; numbers and bools as invariant text.
	public string GetString(string key)
	{
		JsonData value = Get(key);
		if (value == null)
			return null;
		switch (value.GetJsonType())
		{
			case JsonType.String: return (string)value;
			case JsonType.Int: return ((int)value).ToString(CultureInfo.InvariantCulture);
			case JsonType.Long: return ((long)value).ToString(CultureInfo.InvariantCulture);
			case JsonType.Double: return ((double)value).ToString("R", CultureInfo.InvariantCulture);
			case JsonType.Boolean: return (bool)value ? "true" : "false";
			default: return value.ToJson();
		}
	}

	// Accepts a number or a numeric string; anything else gives 0.
	public int GetInt(string key)
	{
		JsonData value = Get(key);
		if (value == null)
			return 0;
		if (value.IsInt)
			return (int)value;
		if (value.IsLong)
			return (int)(long)value;
		int n;
		if (value.IsString && int.TryParse(((string)value).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out n))
			return n;
		return (int)GetDouble(key);
	}

	public double GetDouble(string key)
	{
		JsonData value = Get(key);
		if (value == null)
			return 0;
		if (value.IsDouble)
			return (double)value;
		if (value.IsInt)
			return (int)value;
		if (value.IsLong)
			return (long)value;
		double d;
		if (value.IsString && double.TryParse(((string)value).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			return d;
		return 0;
	}

	public JSONObject GetJSONObject(string key)
	{
		JsonData value = Get(key);
		if (value == null || !value.IsObject)
			return null;
		return new JSONObject(value);
	}

	// Elements that are not objects read as empty objects.
	public JSONObject[] GetJSONArray(string key)
	{
		JsonData value = Get(key);
		if (value == null || !value.IsArray)
			return null;
		JSONObject[] list = new JSONObject[value.Count];
		for (int i = 0; i < list.Length; ++i)
			list[i] = new JSONObject(value[i]);
		return list;
	}
}
