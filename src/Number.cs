/*
 * Short display of counts: 999, 1.23K, 12.3K, 123K, 1.23M, 2.14B. Digits past the third are cut,
 * not rounded, so a shown amount is never more than the real one.
 */
using System;
using System.Globalization;

public static class Number {

	private static readonly string[] units = { "K", "M", "B", "T" };

	public static string FormatTruncated(int value)
	{
		long abs = Math.Abs((long)value);
		if (abs < 1000) {
			return value.ToString(CultureInfo.InvariantCulture);
		}
		int unit = -1;
		long scale = 1;
		while (abs >= scale * 1000 && unit < units.Length - 1) {
			scale *= 1000;
			unit++;
		}
		long whole = abs / scale;
		int decimals = whole >= 100 ? 0 : whole >= 10 ? 1 : 2;
		long shift = decimals == 0 ? 1 : decimals == 1 ? 10 : 100;
		decimal shown = (decimal)(abs * shift / scale) / shift;
		return (value < 0 ? "-" : "") + shown.ToString("0.##", CultureInfo.InvariantCulture) + units[unit];
	}
}
