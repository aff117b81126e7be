/*
 * Integer math helpers.
 */
public static class UMath {

	/// <summary>
	/// The whole base-2 logarithm: Log2(16) is 4, Log2(20) is 4, and Log2(0) is -1.
	/// </summary>
	public static int Log2(int value)
	{
		int log = -1;
		while (value > 0) {
			value >>= 1;
			log++;
		}
		return log;
	}
}
