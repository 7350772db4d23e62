/*
 * Converts between Color and uppercase hex strings in RRGGBB or RRGGBBAA form.
 */
using UnityEngine;

public static class ColorHex
{
	/// <summary>
	/// Goes through Color32, so each channel becomes two hex digits; Color.red gives "FF0000FF".
	/// </summary>
	public static string ColorToHex(Color color)
	{
		Color32 color32 = color;
		string hex = "";
		hex += color32.r.ToString("X2");
		hex += color32.g.ToString("X2");
		hex += color32.b.ToString("X2");
		hex += color32.a.ToString("X2");
		return hex;
	}

	public static Color HexToColor(string hex)
	{
		// Null or empty input yields transparent black.
		if (string.IsNullOrEmpty(hex))
		{
			return new Color();
		}

		// Strips "0x" and "#" prefixes; "#00FF80" then parses to 0, 255, 128 with alpha 255.
		hex = hex.Replace("0x", string.Empty);
		hex = hex.Replace("#", string.Empty);
		byte a = 255;
		byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
		// Only use alpha if the string has enough characters
		if (hex.Length == 8)
		{
			a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
		}
		return new Color32(r, g, b, a);
	}
}
