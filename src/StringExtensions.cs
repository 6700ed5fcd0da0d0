using UnityEngine;

public static class StringExtensions {
	public static string ToCamelCase(this string stringToConvert)
	{
		return stringToConvert.Substring(0, 1).ToUpper() + stringToConvert.Substring(1, stringToConvert.Length - 1).ToLower();
	}
}
