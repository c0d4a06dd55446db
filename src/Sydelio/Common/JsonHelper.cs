using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// JsonUtility reads and writes only objects, so a list is saved inside a wrapper object:
/// {"Items":[...]}.
/// </summary>
public static class JsonHelper
{
	public static List<T> FromJson<T>(string json)
	{
		Wrapper<T> wrapper = new Wrapper<T>();
		JsonUtility.FromJsonOverwrite(json, wrapper);
		return wrapper.Items;
	}

	public static string ToJson<T>(List<T> items)
	{
		Wrapper<T> wrapper = new Wrapper<T>();
		wrapper.Items = items;
		return JsonUtility.ToJson(wrapper);
	}

	[Serializable]
	private class Wrapper<T>
	{
		public List<T> Items;
	}
}
